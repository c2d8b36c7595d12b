// Event ids (as InputHandler produces them) that the top-player popups switch on.
public class SysEvent
{
	public const int TOP_LEVEL = 1321;   // service 45, GameTopUser
}
