/// <summary>
/// Holds the client's fixed identifiers: build and platform strings, per-game timer values, login
/// and top-up kinds, seat positions, game id strings, numeric service codes and numeric event
/// codes. Every member is a compile-time const except CP_CODE, which is a writable static field.
/// Service codes and event codes are two separate integer sets whose ranges overlap, so a bare
/// number maps to a name only when it is known which set it came from. Const values are copied into
/// each assembly that uses them when it is compiled, so a change here reaches other assemblies only
/// after they are rebuilt.
/// </summary>
public class BemConstants
{
	public const string CLIENT_VERSION = "4.2.0";

	public const string DOMAIN = "g.server.example";

	public const string PKN = "gdg";

	public const string PACKAGE_NAME = "vn.game.gdg2016";

	public const string OS_TYPE = "android";

	/// <summary>
	/// Same platform name as OS_TYPE but upper-case; an ordinal string comparison treats the two as
	/// different, so each use must pick the constant whose casing it expects.
	/// </summary>
	public const string PLATFORM = "ANDROID";

	/// <summary>
	/// Currency kind ids; 0 is also the default of an int, so a currency field that was never
	/// assigned reads as TYPE_XU.
	/// </summary>
	public const int TYPE_XU = 0;

	public const int TYPE_GOLD = 1;

	public const string HELP_PARAM = "/";

	public const string SUPPORT_PHONES = "";

	/// <summary>
	/// Unlike the const members, this is a writable static field: any code can change it at
	/// runtime, every reader sees the change, and its value is read when the program runs rather
	/// than copied into callers at compile time.
	/// </summary>
	public static string CP_CODE = "hq";

	/// <summary>
	/// Per-game time values, one each for TIME_TL, TIME_PHOM, TIME_BACAY, TIME_LIENG, TIME_MAUBINH
	/// and TIME_POKER; TIME_MAUBINH is the largest at 60 and TIME_BACAY the smallest at 15.
	/// </summary>
	public const int TIME_TL = 30;

	public const int TIME_PHOM = 30;

	public const int TIME_BACAY = 15;

	public const int TIME_LIENG = 20;

	public const int TIME_MAUBINH = 60;

	public const int TIME_POKER = 30;

	/// <summary>
	/// Login kinds start at 1, so an int left at its default 0 matches none of them.
	/// </summary>
	public const int LOGIN_FACEBOOK = 1;

	public const int LOGIN_QUICK = 2;

	public const int LOGIN_NORMAL = 3;

	/// <summary>
	/// 0 is the int default, so BemContext.mTopUpType, which has no initializer, equals
	/// TOPUP_UNDEFINED until something assigns it.
	/// </summary>
	public const int TOPUP_UNDEFINED = 0;

	public const int TOPUP_NORMAL = 1;

	public const int TOPUP_INAPP_PURCHASE = 2;

	/// <summary>
	/// Seat positions named after clock hours; each value is the hour modulo 12, so 6H gives 6, 3H
	/// gives 3, 9H gives 9 and 12H gives 12 mod 12 = 0.
	/// </summary>
	public const int GAME_POS_6H = 6;

	public const int GAME_POS_3H = 3;

	public const int GAME_POS_12H = 0;

	public const int GAME_POS_9H = 9;

	public const string GAME_HELP = "fullhelp";

	public const string GAME_CHUYEN_XU = "chuyenxu";

	/// <summary>
	/// Solo variants put "solo" in front of the base id, e.g. GAME_PHOM "phom" becomes
	/// GAME_PHOM_SOLO "solophom", and GAME_TIENLEN_MN_DC "tienlenmndc" becomes "solotienlenmndc".
	/// </summary>
	public const string GAME_PHOM = "phom";

	public const string GAME_PHOM_SOLO = "solophom";

	public const string GAME_3CAY = "bacay";

	public const string GAME_3CAY_CHUONG = "bacaychuong";

	/// <summary>
	/// The id is "bacaynew", which does not spell out the constant's name.
	/// </summary>
	public const string GAME_3CAY_GA = "bacaynew";

	public const string GAME_TIENLEN_MB = "tienlenmb";

	public const string GAME_TIENLEN_MN = "tienlenmn";

	public const string GAME_TIENLEN_MN_DC = "tienlenmndc";

	public const string GAME_TIENLEN_MN_SOLO = "solotienlenmn";

	public const string GAME_TIENLEN_MN_NHAT_AN_TAT = "tienlenmnnhatantat";

	public const string GAME_TIENLEN_MN_DC_SOLO = "solotienlenmndc";

	public const string GAME_SAM = "sam";

	public const string GAME_POKER = "poker";

	public const string GAME_SAM_SOLO = "solosam";

	public const string GAME_LIENG = "lieng";

	public const string GAME_LIENG_SOLO = "sololieng";

	/// <summary>
	/// The id is "bing", which does not spell out the constant's name; its VIP form is "vipbing".
	/// </summary>
	public const string GAME_MAU_BINH = "bing";

	public const string GAME_LIENG_9P = "lieng9p";

	public const string GAME_XOCDIA = "xocdia";

	public const string GAME_XITO = "xito";

	public const string GAME_BAUCUA = "baucua";

	/// <summary>
	/// VIP ids put "vip" in front of the matching base id, e.g. "phom" becomes "vipphom". Thirteen
	/// base ids have a VIP form; the solo ids, GAME_3CAY_GA, GAME_TIENLEN_MB and
	/// GAME_TIENLEN_MN_NHAT_AN_TAT have none.
	/// </summary>
	public const string GAME_PHOM_VIP = "vipphom";

	public const string GAME_3CAY_VIP = "vipbacay";

	public const string GAME_3CAY_CHUONG_VIP = "vipbacaychuong";

	public const string GAME_TIENLEN_MN_VIP = "viptienlenmn";

	public const string GAME_TIENLEN_MN_DC_VIP = "viptienlenmndc";

	public const string GAME_SAM_VIP = "vipsam";

	public const string GAME_POKER_VIP = "vippoker";

	public const string GAME_LIENG_VIP = "viplieng";

	public const string GAME_MAU_BINH_VIP = "vipbing";

	public const string GAME_LIENG_9P_VIP = "viplieng9p";

	public const string GAME_XOCDIA_VIP = "vipxocdia";

	public const string GAME_XITO_VIP = "vipxito";

	public const string GAME_BAUCUA_VIP = "vipbaucua";

	/// <summary>
	/// Numeric service codes start here. They are not declared in value order and range from 0
	/// (SERVICE_REGISTER) up to 64001 (SERVICE_FALL_TEXT).
	/// </summary>
	public const int SERVICE_LIST_CARD_CASHOUT = 20007;

	public const int SERVICE_UPDATE_NUMBERPHONE = 30003;

	public const int SERVICE_CASHOUT = 3021;

	public const int SERVICE_CASHOUT_HISTORY = 3022;

	public const int SERVICE_VERIFY_IAP = 3008;

	/// <summary>
	/// TAIXIU codes fall in two bands, 246–249 and 319–325, plus GET_PERSION_HISTORY_TAIXIUALL at
	/// 23802 and GET_TOP_TAIXIU_MONEY at 3524.
	/// </summary>
	public const int TAIXIU_GETSTATE = 248;

	public const int GET_PERSION_HISTORY_TAIXIUALL = 23802;

	public const int TAIXIU_HISTORY_DETAIL = 323;

	public const int TAIXIU_ALL_JOIN = 322;

	public const int TAIXIU_ALL_LEAVE = 321;

	public const int TAIXIU_DAT_CUA = 246;

	public const int GET_TAIXIU_RESULT = 247;

	public const int TAIXIU_DAT_CUA_REQ = 320;

	public const int TAIXIU_START = 249;

	public const int TAIXIU_HISTORY = 319;

	public const int TAIXIU_THONGKE = 325;

	public const int PUT_BALANCE_TOUR = 3551;

	public const int PUT_BALANCE_TOUR_VIP = 3552;

	public const int GET_TOP_TAIXIU_MONEY = 3524;

	public const int GET_ALL_NOTIFY_INGAME = 23804;

	public const int SERVICE_TRANSFER_XU = 3515;

	public const int SERVICE_RECEIVE_XU = 3516;

	public const int SERVICE_LIST_TRANSFER_XU = 3517;

	public const int SERVICE_LIST_USER = 3519;

	public const int SERVICE_LIST_MERCHANT = 3520;

	public const int GET_EVENT_MYINFOR = 3523;

	/// <summary>
	/// Highest code in the class; with SERVICE_ERROR (64000), SERVICE_REQUEST_PURCHASE (63999),
	/// SERVICE_REQUEST_REG (63998), SERVICE_MSG_SLIDER (63995) and SERVICE_MSG_POPUP (63994) it
	/// forms a band from 63994 to 64001.
	/// </summary>
	public const int SERVICE_FALL_TEXT = 64001;

	/// <summary>
	/// XOCDIA codes sit at 201–209, with XOCDIA_HUYCUOC, XOCDIA_DATLAI and XOCDIA_GAPDOI counting
	/// down at 199, 198 and 197; 200 inside that span is SERVICE_BACAY_FLIP_CARD, not a XOCDIA
	/// code.
	/// </summary>
	public const int XOCDIA_REQ_DAT_CUA_1 = 201;

	public const int XOCDIA_DAT_CUA_1 = 202;

	public const int XOCDIA_DAT_CUA_2 = 204;

	public const int XOCDIA_REQ_CAI_HO = 205;

	public const int XOCDIA_CAI_HO = 206;

	public const int XOCDIA_LANG_THUA_THIEU = 207;

	public const int XOCDIA_LAMCAI = 208;

	public const int XOCDIA_KETQUA = 209;

	public const int XOCDIA_HUYCUOC = 199;

	public const int XOCDIA_DATLAI = 198;

	public const int XOCDIA_GAPDOI = 197;

	public const int SERVICE_GET_MESSAGE = 3550;

	public const int SERVICE_INVITE_FB = 40000;

	/// <summary>
	/// Same value, 3605, as EVENT_MISSON_FACEBOOK; a C# switch cannot use both as case labels.
	/// </summary>
	public const int SERVICE_MISSON_FACEBOOK = 3605;

	public const int CHANGE_SERVER = 3510;

	public const int SERVICE_MISSON_DONE = 3504;

	/// <summary>
	/// Same value, 152, as SERVICE_GET_BLIND_RANGE, so the two names are interchangeable and cannot
	/// both be case labels in one switch.
	/// </summary>
	public const int LIST_BLINDS = 152;

	public const int SERVICE_PONG = 253;

	public const int SERVICE_ERROR = 64000;

	public const int SERVICE_MSG_SLIDER = 63995;

	public const int SERVICE_MSG_POPUP = 63994;

	public const int SERVICE_ERROR_SILENT = 252;

	public const int SERVICE_DISCONNECT = 254;

	/// <summary>
	/// Session and lobby codes use the lowest numbers: login 1, rooms 2–4, table list 5, logout 7
	/// and duplicate login 8; no service constant here has the value 6.
	/// </summary>
	public const int SERVICE_LOGIN = 1;

	public const int SERVICE_LIST_ROOM = 2;

	public const int SERVICE_JOIN_ROOM = 3;

	public const int SERVICE_LEAVE_ROOM = 4;

	public const int SERVICE_LIST_TABLE = 5;

	/// <summary>
	/// 354 is also EVENT_XOCDIA_LAMCAI, one example of the service and event sets sharing numbers.
	/// </summary>
	public const int SERVICE_GET_TABLE_PART_BY_PART = 354;

	public const int SERVICE_GET_RANDOM_TABLE = 68;

	public const int SERVICE_JOIN_RANDOM_TABLE = 351;

	public const int SERVICE_DUPLICATE_LOGIN = 8;

	/// <summary>
	/// 51 is also EVENT_LIST_ROOM_TABLE_RECEIVED.
	/// </summary>
	public const int SERVICE_JOIN_TABLE = 51;

	public const int SERVICE_LEAVE_TABLE = 52;

	public const int SERVICE_LOGOUT = 7;

	public const int SERVICE_REQUEST_EVENTS = 22;

	public const int SERVICE_SET_NUM_PLAYER = 74;

	public const int SERVICE_KICK = 60;

	public const int SERVICE_SET_TBL_PWD = 73;

	public const int SERVICE_SET_BLIND = 70;

	public const int SERVICE_TOGGLE_READY = 53;

	public const int SERVICE_START_GAME = 54;

	public const int SERVICE_RESUME_GAME = 222;

	public const int SERVICE_GET_INIT_CONFIG = 150;

	public const int SERVICE_CHANGE_PWD = 33;

	public const int SERVICE_NAP_THE_CAO = 38;

	public const int SERVICE_REQUEST_GAMB_PLAYER = 87;

	public const int SERVICE_INVITE_PLAYER = 67;

	public const int SERVICE_INVITE_RECEIVED = 69;

	public const int SERVICE_SEND_MSG = 11;

	public const int SERVICE_DELETE_MSG = 13;

	public const int SERVICE_GET_TOP_PLAYER = 9;

	public const int SERVICE_GET_TOP_PLAYER_2 = 45;

	public const int SERVICE_GET_LIST_FRIEND = 14;

	public const int SERVICE_GET_LIST_FRIEND_FB = 26;

	public const int SERVICE_GET_LIST_FRIEND_2 = 30;

	public const int SERVICE_REQUEST_MAKE_FRIEND = 15;

	public const int SERVICE_REPLY_MAKE_FRIEND_REQUEST = 16;

	public const int SERVICE_DELETE_FRIEND = 17;

	public const int SERVICE_GET_LIST_MESSAGE = 12;

	public const int SERVICE_REQUEST_USER_INFO = 10;

	public const int SERVICE_FEED_BACK = 151;

	public const int SERVICE_CHECK_USERNAME_EXISTED = 36;

	/// <summary>
	/// 0 is the int default, so a service-code variable that was never assigned reads as
	/// SERVICE_REGISTER.
	/// </summary>
	public const int SERVICE_REGISTER = 0;

	public const int SERVICE_CREATE_TABLE = 350;

	public const int SERVICE_REQUEST_CAPCHA = 20000;

	public const int SERVICE_REQUEST_CARD_LEGEND = 20001;

	public const int SERVICE_INAPP_ADD_KOIN = 3004;

	public const int SERVICE_INAPP_CHECK = 3005;

	public const int SERVICE_CHOI_THU = 90;

	public const int SERVICE_REQUEST_REG = 63998;

	public const int SERVICE_REQUEST_PURCHASE = 63999;

	public const int SERVICE_GAME_CHAT = 50;

	public const int SERVICE_TINH_DIEM = 62;

	public const int SERVICE_SHOW_STICKER = 96;

	public const int SERVICE_TL_SKIP_TURN = 72;

	public const int SERVICE_DROP_CARD = 57;

	public const int SERVICE_SUPER_WIN = 95;

	public const int SERVICE_BACAY_FLIP_CARD = 200;

	public const int SERVICE_LIENG_TO = 76;

	public const int SERVICE_LIENG_UP_BO = 78;

	public const int SERVICE_GOI_SAM = 85;

	public const int SERVICE_PHOM_DRAW_CARD = 55;

	public const int SERVICE_PHOM_CATCH_CARD = 56;

	public const int SERVICE_PHOM_HA_PHOM = 58;

	public const int SERVICE_PHOM_REQUEST_HA_PHOM = 59;

	public const int SERVICE_PHOM_U = 63;

	public const int SERVICE_PHOM_GUI = 61;

	public const int SERVICE_PHOM_REQUEST_GUI = 64;

	public const int SERVICE_BINH_ARRANGE_DONE = 98;

	public const int SERVICE_BINH_COMPARE_CHI = 99;

	public const int SERVICE_BINH_SUPER_WIN = 97;

	public const int SERVICE_CHUONG_START_BLIND = 88;

	public const int SERVICE_CHUONG_REQUEST_PRIVATE_BET = 86;

	public const int SERVICE_CHUONG_CONFIRM_PRIVATE_BET = 89;

	/// <summary>
	/// Each LEVEL_n equals n and LEVEL_NORMAL is 0; declaring 3, 2, 1 before 4 has no effect on the
	/// values.
	/// </summary>
	public const int LEVEL_NORMAL = 0;

	public const int LEVEL_3 = 3;

	public const int LEVEL_2 = 2;

	public const int LEVEL_1 = 1;

	public const int LEVEL_4 = 4;

	public const int LEVEL_5 = 5;

	public const int LEVEL_6 = 6;

	public const int LEVEL_7 = 7;

	public const int LEVEL_8 = 8;

	public const int LEVEL_9 = 9;

	public const int LEVEL_10 = 10;

	public const int LEVEL_11 = 11;

	/// <summary>
	/// Poker codes occupy 500–517: buy-in, stand-up, blinds and deal at 500–504, check through fold
	/// at 506–510, then turn, common cards, end, show-down, dealer, re-buy-in and
	/// POKER_PING_TOSTART at 511–517; SERVICE_XITO_CHOOSE_CARD continues the run at 518.
	/// </summary>
	public const int SERVICE_POKER_CHECK = 506;

	public const int SERVICE_POKER_CALL = 507;

	public const int SERVICE_POKER_BET = 508;

	public const int SERVICE_POKER_RAISE = 509;

	public const int SERVICE_POKER_FOLD = 510;

	public const int SERVICE_POKER_DEALER = 515;

	public const int SERVICE_POKER_RE_BUYIN = 516;

	public const int SERVICE_POKER_BUYIN = 500;

	public const int SERVICE_POKER_STAND_UP = 501;

	public const int SERVICE_POKER_SMALL_BLIND = 502;

	public const int SERVICE_POKER_BIG_BLIND = 503;

	public const int SERVICE_POKER_DEAL = 504;

	public const int SERVICE_POKER_TURN = 511;

	public const int SERVICE_POKER_DEAL_COMMON_CARDS = 512;

	public const int SERVICE_POKER_END_GAME = 513;

	public const int SERVICE_POKER_DO_SHOW_DOWN = 514;

	public const int POKER_PING_TOSTART = 517;

	/// <summary>
	/// Same value, 152, as LIST_BLINDS.
	/// </summary>
	public const int SERVICE_GET_BLIND_RANGE = 152;

	public const int SERVICE_UPLOAD_AVATAR = 3003;

	public const int SERVICE_SET_AVATAR = 251;

	public const int SERVICE_LOGIN_FACEBOOK = 100;

	public const int SERVICE_LOGIN_BY_SDK = 101;

	public const int SERVICE_LOGIN_QUICK = 357;

	public const int SERVICE_SET_QUICK_PLAY = 91;

	public const int SERVICE_UPDATE_GENDER = 41;

	public const int SERVICE_GET_MISSION_STATUS = 3500;

	public const int SERVICE_UPDATE_BALANCE = 25;

	public const int SERVICE_MESSAGE_KM = 3006;

	public const int SERVICE_HELP_GAME = 332;

	/// <summary>
	/// Same value, 3507, as FORUM_CONTENT further down.
	/// </summary>
	public const int SERVICE_FORUM_CONTENT = 3507;

	public const int SERVICE_GET_RESUME_INFO = 3007;

	public const int SERVICE_MAIL_RECEIVED = 37;

	public const int SERVICE_MARK_MAIL_READ = 21;

	public const int SERVICE_FACEBOOK_MONEY = 3009;

	public const int SERVICE_CHECK_SERVER_STATUS = 3502;

	public const int SERVICE_MISSION_NEW_STYLE = 3505;

	public const int SERVICE_MORE_GAME = 3508;

	public const int SERVICE_MORE_GAME_MONEY = 3509;

	public const int SERVICE_UPDATE_FRIEND_INFO = 29;

	public const int SERVICE_XITO_CHOOSE_CARD = 518;

	/// <summary>
	/// Named EVENT_ but valued in the 35xx band that service codes use, unlike the EVENT_ ids from
	/// EVENT_INIT_INFO_COME on; EVENT_MISSON_FACEBOOK (3605) is the same.
	/// </summary>
	public const int EVENT_NAPQUAY_INFOR = 3541;

	public const int EVENT_NAPQUAY_QUAY = 3542;

	public const int GET_MORE_CONFIG = 20006;

	public const int GET_GIFT = 3531;

	public const int GET_QUAYINFOR = 3511;

	public const int GET_QUAY = 3512;

	public const int EVENT_MISSON_FACEBOOK = 3605;

	/// <summary>
	/// These five EVENT_ ids sit at 901–905, apart from the other event ids; EVENT_DUPLICATE_LOGIN
	/// is 902 though declared after 903.
	/// </summary>
	public const int EVENT_ERROR_64K = 901;

	public const int EVENT_REQUEST_PURCHASE = 903;

	public const int EVENT_DUPLICATE_LOGIN = 902;

	public const int EVENT_MESSAGE_SLIDER = 904;

	public const int EVENT_MESSAGE_POPUP = 905;

	/// <summary>
	/// Event ids start here and reuse numbers from the service codes: 2 is both EVENT_LOGIN_OK and
	/// SERVICE_LIST_ROOM. Some ids are formed by appending a digit to a shorter id, e.g. 131 gives
	/// 1311 and 1312, 133 gives 1331, 144 gives 1441.
	/// </summary>
	public const int EVENT_INIT_INFO_COME = 1;

	public const int EVENT_LOGIN_OK = 2;

	public const int EVENT_LOGOUT_OK = 3;

	public const int EVENT_LIST_ROOM_RECEIVED = 4;

	public const int EVENT_JOIN_ROOM_DONE = 5;

	public const int EVENT_LIST_ROOM_TABLE_RECEIVED = 51;

	public const int EVENT_LEAVE_ROOM_DONE = 6;

	public const int EVENT_JOIN_TABLE_DONE = 7;

	public const int EVENT_LEAVE_TABLE_DONE = 8;

	public const int EVENT_SET_NUM_PLAYER_DONE = 9;

	public const int EVENT_SET_TBL_PWD_DONE = 10;

	public const int EVENT_TOGGLE_READY_DONE = 11;

	public const int EVENT_SET_BLIND_DONE = 12;

	public const int EVENT_GAME_STARTED = 13;

	public const int EVENT_LIST_FRIEND_RECEIVED = 131;

	public const int EVENT_LIST_FRIEND_RECEIVED_2 = 1311;

	public const int EVENT_LIST_FRIEND_RECEIVED_FB = 1312;

	public const int EVENT_TOP_PLAYER_RECEIVED = 132;

	public const int EVENT_TOP_PLAYER_RECEIVED_2 = 1321;

	public const int EVENT_LIST_MESSAGE_RECEIVED = 1322;

	public const int EVENT_USER_INFO_RECEIVED = 133;

	public const int EVENT_AVATAR_UPLOAD_DONE = 1331;

	public const int EVENT_CHECK_USERNAME_EXISTED_DONE = 134;

	public const int EVENT_REGISTER_DONE = 135;

	public const int EVENT_CHANGE_PWD_DONE = 136;

	public const int EVENT_NAP_THE_CAO_DONE = 137;

	public const int EVENT_RANDOM_TABLE_RECIEVED = 138;

	public const int EVENT_EVENTS_RECEIVED = 139;

	public const int EVENT_TINH_DIEM = 14;

	public const int EVENT_LIST_INVIED_PLAYER_RECEIVED = 141;

	public const int EVENT_INVITE_RECEIVED = 142;

	public const int EVENT_DELETE_FRIEND_DONE = 143;

	public const int EVENT_REPLY_FRIEND_REQUEST_DONE = 144;

	public const int EVENT_MAKE_FRIEND_REQUEST_RECEIVED = 1441;

	public const int EVENT_FEED_BACK_DONE = 146;

	public const int EVENT_CAPCHA_RECEIVED = 147;

	public const int EVENT_INAPP_ADD_KOIN_DONE = 148;

	public const int EVENT_INAPP_CHECK_DONE = 149;

	public const int EVENT_BACAY_FLIP_CARD = 15;

	public const int EVENT_GAME_CHAT = 16;

	public const int EVENT_TL_SKIP_TURN = 17;

	public const int EVENT_DROP_CARD = 18;

	public const int EVENT_PHOM_CARD_DRAWED = 19;

	public const int EVENT_PHOM_CARD_CATCHED = 20;

	public const int EVENT_PHOM_HA_PHOM_REQUESTED = 21;

	public const int EVENT_PHOM_HA_PHOM_DONE = 22;

	public const int EVENT_PHOM_GUI_REQUESTED = 23;

	public const int EVENT_PHOM_GUI_DONE = 24;

	public const int EVENT_LIENG_TO_DONE = 25;

	public const int EVENT_LIENG_UP_BO_DONE = 26;

	public const int EVENT_BINH_ARRANGE_DONE = 261;

	public const int EVENT_BINH_COMPARE_CHI_DONE = 262;

	public const int EVENT_BINH_SUPER_WIN = 263;

	public const int EVENT_GOI_SAM_DONE = 263;

	public const int EVENT_CHUONG_START_BLIND = 264;

	public const int EVENT_CHUONG_PRIVATE_BET_REQUESTED = 265;

	public const int EVENT_CHUONG_PRIVATE_BET_CONFIRMED = 266;

	/// <summary>
	/// Poker events run 267–278 in a different order from the poker service codes, so no fixed
	/// offset turns one into the other: STAND_UP is 501 as a service but 267 as an event, while
	/// BUYIN is 500 and 268.
	/// </summary>
	public const int EVENT_POKER_STAND_UP = 267;

	public const int EVENT_POKER_BUYIN = 268;

	public const int EVENT_POKER_DEAL = 269;

	public const int EVENT_POKER_TURN = 270;

	public const int EVENT_DEAL_COMMON_CARDS = 271;

	public const int EVENT_POKER_SHOWN_DOWN = 272;

	public const int EVENT_POKER_END_GAME = 273;

	public const int EVENT_POKER_RE_BUYIN = 274;

	public const int EVENT_POKER_CALL = 275;

	public const int EVENT_POKER_FOLD = 276;

	public const int EVENT_POKER_CHECK = 277;

	public const int EVENT_POKER_BET = 278;

	public const int GET_EVENT = 3521;

	/// <summary>
	/// Same value, 3507, as SERVICE_FORUM_CONTENT; a C# switch cannot use both as case labels.
	/// </summary>
	public const int FORUM_CONTENT = 3507;

	public const int GET_EVENT_TOP = 3522;

	/// <summary>
	/// 28–34 continue the low event ids after EVENT_LIENG_UP_BO_DONE (26); no event constant here
	/// has the value 27.
	/// </summary>
	public const int EVENT_SEND_MSG_DONE = 28;

	public const int EVENT_SET_QUICK_PLAY = 29;

	public const int EVENT_UPDATE_GENDER_DONE = 30;

	public const int EVENT_MISSION_STATUS_RECEIVED = 31;

	public const int EVENT_UPDATE_BALANCE_DONE = 32;

	public const int EVENT_RESUME_GAME = 33;

	public const int EVENT_SHOW_STICKER = 34;

	/// <summary>
	/// Event ids 345–357 are consecutive, one per constant, ending at EVENT_XOCDIA_CAIHO; 350, 351,
	/// 354 and 357 equal SERVICE_CREATE_TABLE, SERVICE_JOIN_RANDOM_TABLE,
	/// SERVICE_GET_TABLE_PART_BY_PART and SERVICE_LOGIN_QUICK.
	/// </summary>
	public const int EVENT_HELP_GAME1 = 345;

	public const int EVENT_FORUM_CONTENT = 346;

	public const int EVENT_FACEBOOK_MONEY = 347;

	public const int EVENT_CHECK_SERVER_STATUS = 348;

	public const int EVENT_MISSION_NEW_STYLE = 349;

	public const int EVENT_MORE_GAME = 350;

	public const int EVENT_MORE_GAME_MONEY = 351;

	public const int EVENT_UPDATE_FRIEND_INFO = 352;

	public const int EVENT_XITO_CHOOSE_CARD = 353;

	/// <summary>
	/// These XOCDIA events match XOCDIA_LAMCAI 208, XOCDIA_KETQUA 209, XOCDIA_REQ_CAI_HO 205 and
	/// XOCDIA_CAI_HO 206 by name only; no arithmetic turns a service number into the event number.
	/// </summary>
	public const int EVENT_XOCDIA_LAMCAI = 354;

	public const int EVENT_XOCDIA_KETQUA = 355;

	public const int EVENT_XOCDIA_REQ_CAIHO = 356;

	public const int EVENT_XOCDIA_CAIHO = 357;
}
