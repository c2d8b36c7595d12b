// Event ids (as InputHandler produces them) that the top-player and event scenes switch on.
public class CommandConstant
{
	public const int GET_TOP_LEVEL = 1321;      // service 45, GameTopUser
	public const int GET_TOP_EVENT = 3522;
	public const int GET_MY_EVENT_INFO = 3523;
}
