// Event ids (as InputHandler produces them) that the Sam table switches on.
public class EventID
{
	public const int EVT_SAM_BAO_BO = 263;   // service 85, bao sam / bo sam
}
