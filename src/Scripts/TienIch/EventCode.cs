// Event ids (as InputHandler produces them) that the friend popup and the Xi to / poker table switch on.
public class EventCode
{
	public const int E_HELP = 345;              // service 332
	public const int E_DELETE_USER = 143;       // service 17
	public const int E_LIST_FRIEND = 1311;      // service 30
	public const int E_LIST_USER = 3519;        // service 3519, ListUserResponse

	public const int SERVICE_REQUEST_GAMB_JOIN_TABLE = 7;   // service 51
	public const int SERVICE_GAMB_LEAVE_TABLE = 8;          // service 52
	public const int SERVICE_POKER_NEW_GAME = 14;           // service 62, GambResultResponse
	public const int SERVICE_RECEIVE_CHAT = 16;             // service 50
	public const int SERVICE_POKER_INVITE_LIST = 141;       // service 87
	public const int SERVICE_GAMB_QUICHOI_HELP = 345;       // service 332
	public const int SERVICE_POKER_STAND_UP = 267;          // service 501
	public const int SERVICE_GAMB_SERVER_SHOW_USER = 268;   // service 500, GambPlayer
	public const int SERVICE_POKER_DEAL = 269;              // service 504, DealHoleCards
	public const int SERVICE_POKER_ON_TURN = 270;           // service 511
	public const int SERVICE_POKER_ONFLOP = 271;            // service 512, CommonPokerProto
	public const int SERVICE_POKER_DESTROY = 272;           // service 514
	public const int SERVICE_POKER_NEW_RESULT = 273;        // service 513, ListSmallPotProto
	public const int SERVICE_GAME_GAMB_CHANGE_MONEY = 274;  // service 516
	public const int SERVICE_POKER_CALL = 275;              // service 507
	public const int SERVICE_POKER_ALL_IN = 276;            // service 510
	public const int SERVICE_POKER_CHECK = 277;             // service 506
	public const int SERVICE_POKER_OVERLOAD = 278;          // service 508
	public const int SERVICE_POKER_SHOWDOWN = 353;          // service 518, [seat, card]
}
