// Event ids (as InputHandler produces them) that the Bau cua table switches on.
public class KEventID
{
	public const int LENG_9_JOIN_TABLE = 7;          // service 51
	public const int LENG_9_UPDATE_MONEY_ROOM = 8;   // service 52, a player leaves
	public const int XOCDIA_KETQUA = 14;             // service 62, GambResultResponse
	public const int GAME_BALANCE_UPDATE = 32;       // service 25
	public const int XOCDIA_DOUBLE_DEPOSIT = 197;
	public const int XOCDIA_CHAN = 198;
	public const int XOCDIA_CANCEL_DEPOSIT = 199;
	public const int LENG_9_XOC_BAT = 201;           // a round starts
	public const int XOCDIA_DEPOSIT = 202;
	public const int LENG_9_XOC_BAT_RESULT = 209;    // history
	public const int LENG_9_SET_HOST_SUCCESS = 354;  // service 208
	public const int XOCDIA_STOP_RUNNING = 356;      // service 205, betting closed
}
