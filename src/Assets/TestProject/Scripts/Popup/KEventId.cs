// Event ids (as InputHandler produces them) that the top-VIP popup switches on.
public class KEventId
{
	public const int KEVENT_UDPATE_TOP_LEVEL = 1321;   // service 45, GameTopUser
}
