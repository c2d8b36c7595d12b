// Event ids (as InputHandler produces them) that the lobby, friend, event and table scenes switch on.
public class BemEvent
{
	public const int JOIN_TABLE_ACCEPT = 7;          // service 51, JoinTableResponse
	public const int EVENT_SWITCH_TABLE = 9;         // service 74, CommonString toast
	public const int EVENT_CANT_PLAY_ANYMORE = 10;   // service 73, CommonString toast
	public const int EVENT_PLAYER_READY = 11;        // service 53
	public const int EVENT_CHAT_RECEIVE = 16;        // service 50
	public const int SHOW_MESSAGE = 28;              // service 11 (send message) reply, CommonString
	public const int EVENT_IDLE_TIME = 29;           // service 91
	public const int EVENT_GET_BALANCE = 32;         // service 25
	public const int EVENT_INVITE_PLAYER = 141;      // service 87
	public const int DELETE_FRIEND = 143;            // service 17
	public const int EVENT_GAME_GET_HELP = 345;      // service 332
	public const int INVITE_TABLE_INFO_BACK = 352;   // service 29, friends' table info
	public const int L_FRIEND = 1311;                // service 30, ListUserResponse
	public const int L_MESSAGE = 1322;               // service 12, ListMessageResponse
	public const int GET_EVENT = 3521;
	public const int GET_EVENT_TOP = 3522;
	// Raised by the client itself, never by a server reply.
	public const int JOIN_TABLE_INVITE = 100001;
	public const int TAB_SCENE_WARNING_DIALOG_BUTTON_CLICK = 100002;
}
