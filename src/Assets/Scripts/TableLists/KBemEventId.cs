// Event ids (as InputHandler produces them) that the poker table list switches on.
public class KBemEventId
{
	public const int JOIN_TABLE_RESPONSE = 7;          // service 51
	public const int QUICK_JOIN_TABLE_REQUEST = 29;    // service 91
	public const int LIST_TABLE = 51;                  // service 354
	public const int INVITE_CONFIRM_RESPONSE = 138;    // service 68
	public const int INVITE_JOIN_TABLE_REQUEST = 142;  // service 69
}
