/*
 * Keeps one shared client state object: a socket session, a single network-event listener, and
 * many public fields for account, payment, config and UI data that other code reads and writes
 * directly. GetInstance creates the object on its first call and returns that same object
 * afterwards. Incoming events reach the app only through ProcessKEvent, which forwards each one to
 * the last callback registered, and the socket methods pass straight through to session.
 */
using System.Collections.Generic;
using bem.proto;

public class BemContext
{
	private static BemContext instance;

	private NetEventCallback netCallback;

	public string mFacebook = string.Empty;

	public string mDomain = string.Empty;

	public K2Socket1 session;

	public QuayInfo mQuayInfo = new QuayInfo();

	public List<long> lstCashoutCardValue = new List<long>();

	public List<string> lstCashoutIssuer = new List<string>();

	public List<long> lstMoreConfig = new List<long>();

	public List<string> lstHomeMsg = new List<string>();

	public List<ServerMessage> lstServerMsg = new List<ServerMessage>();

	public bool isOnTaixiu;

	public bool isTunOnGirl;

	public UnityEngine.Texture2D mAvatar;

	public bool isLoadedConfig;

	public bool isOnSubmit;

	public bool isGiftCodeOn;

	public bool isChipClose;

	public bool isShowNews;

	public bool IsEventSeen;

	public bool IsMissionSeen;

	public int bitOn = -1;

	public string bitHelp = string.Empty;

	public int seedCode;

	/// <summary>
	/// Starts at 0, which is BemConstants.TOPUP_UNDEFINED.
	/// </summary>
	public int mTopUpType;

	public MyInfo mInfo = new MyInfo();

	public string phone = string.Empty;

	public string lastHelp = string.Empty;

	public string helpCashout = string.Empty;

	public SmsSyntax mSyntaxRecoverPwd;

	public long receiveTranferRate = 95L;

	public List<SmsSyntax> lstSmsSyntax = new List<SmsSyntax>();

	public List<BlindRange> mLstBlindRange = new List<BlindRange>();

	public bool isKoinOnSale;

	public List<long> lstSmsLegend = new List<long>();

	public List<long> lstCardLegend = new List<long>();

	public List<long> lstSmsVipLegend = new List<long>();

	public List<long> lstCardVipLegend = new List<long>();

	public List<IapInfo> lstIapLegend = new List<IapInfo>();

	public bool test = true;

	public long totalTransfer;

	public int paymentSetting;

	public List<string> lstDisableGame = new List<string>();

	public string fbTokenAccess = string.Empty;

	public string fbId = string.Empty;

	public int showChooseServer;

	public bool serverChoosen;

	public bool updatePhone;

	public string clientIp = string.Empty;

	public BaseScene mCurrentScence;

	/// <summary>
	/// Field initializers run before this body, so the two list assignments replace the lists those
	/// initializers made with new empty ones; session is created here and stays non-null unless a
	/// caller reassigns the public field.
	/// </summary>
	public BemContext()
	{
		session = new K2Socket1();
		lstSmsSyntax = new List<SmsSyntax>();
		mLstBlindRange = new List<BlindRange>();
	}

	public static BemContext GetInstance()
	{
		if (instance == null)
		{
			instance = new BemContext();
		}
		return instance;
	}

	/// <summary>
	/// Holds one listener only; a second call replaces the first.
	/// </summary>
	public void SetNetEventCallback(NetEventCallback callback)
	{
		netCallback = callback;
	}

	public NetEventCallback GetNetEventCallback()
	{
		return netCallback;
	}

	/// <summary>
	/// With no callback registered the event is dropped, so events that arrive before
	/// SetNetEventCallback is called are lost.
	/// </summary>
	public void ProcessKEvent(KEvent kEvent)
	{
		if (netCallback != null)
		{
			netCallback.netEventCallback(kEvent);
		}
	}

	public bool IsSocketConnected()
	{
		if (session != null)
		{
			return session.IsSocketConnected();
		}
		return false;
	}

	/// <summary>
	/// Unlike IsSocketConnected this has no null check, so session must be non-null or the call
	/// throws NullReferenceException; DisconnectSocket has the same requirement.
	/// </summary>
	public void ConnectSocket()
	{
		session.Connect();
	}

	public void DisconnectSocket()
	{
		session.DisconnectSocket();
	}
}
