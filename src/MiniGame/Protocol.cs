// Event ids (as InputHandler produces them) that the lucky wheel switches on.
public class Protocol
{
	public const int GET_QUAY = 3512;
}
