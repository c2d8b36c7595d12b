// Event ids the scenes switch on, as InputHandler produces them (GetEventIdFromServiceId or its explicit cases),
// and the login types kept in MyInfo.mLastLoginType (BaseScene.DelayLogin: 3 normal, 2 quick, 1 Facebook).
public class BConstant
{
	public const int LOGIN_TYPE_FACEBOOK = 1;
	public const int LOGIN_TYPE_QUICK = 2;
	public const int LOGIN_TYPE_NORMAL = 3;

	public const int INIT_CONFIG = 1;                  // service 150
	public const int INDEX_LOGIN = 2;                  // login reply (service 1 / 3007)
	public const int JOIN_TABLE = 7;                   // service 51
	public const int GET_HELP = 345;                   // service 332
	public const int NOTIFY_CONTENT = 3507;            // service 3507
	public const int GET_NEWS = 3507;                  // service 3507
	public const int TYPE_GET_QUAYINFOR = 3511;        // service 3511
	public const int TYPE_UPDATE_PHONE_NUMBER = 30003; // service 30003
}
