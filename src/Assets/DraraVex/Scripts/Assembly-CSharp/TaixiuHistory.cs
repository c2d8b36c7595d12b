/// <summary>
/// Holds a countvan value paired with a result value, both stored as long.
/// </summary>
public class TaixiuHistory
{
    public long countvan;
    public long result;
}
