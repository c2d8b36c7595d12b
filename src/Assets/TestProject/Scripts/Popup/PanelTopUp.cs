/*
 * Builds a top-up popup with four tabs: card top-up for gold, card top-up for xu, SMS, and in-app
 * purchase. It fills them from the payment settings and lists held in BemContext. Start decodes a
 * bit mask into per-channel flags and builds the issuer-code list that both card tabs share. It
 * then fills each tab's scroll panel with prefab items laid out at fixed spacing. Each tab keeps
 * its own list of spawned items and a current-selection field; click callbacks clear the old
 * selection and copy the new item's data into that field and its labels. The charge buttons read
 * those fields and either send a card request through the session or pass an SMS URI or product id
 * to the Android activity on its UI thread.
 */
using UnityEngine;
using System.Collections.Generic;
using bem.proto;

public class PanelTopUp : PopupBase {
	public GameObject goGroupGold;
	public GameObject goGroupXu;
	public GameObject goGroupSms;
	public GameObject goGroupIap;

	public GameObject goBtnGold;
	public GameObject goBtnXu;
	public GameObject goBtnSms;
	public GameObject goBtnIap;

	public GameObject goLabelCurrentCardGold;
	public GameObject goScrollTygiaGold;
	public GameObject goScrollCardGold;
	public GameObject goCardCodeGold;
	public GameObject goCardSeriesGold;

	public GameObject goLabelCurrentCardXu;
	public GameObject goScrollTygiaXu;
	public GameObject goScrollCardXu;
	public GameObject goCardCodeXu;
	public GameObject goCardSeriesXu;

	public GameObject goScrollSms;
	public GameObject goLabelSyntax;
	public GameObject goLabelNumber;
	public GameObject goChargeMoney;

	public GameObject goScrollIap;
	public GameObject goChargeIap;
	public GameObject goLabelDesc;

	/// <summary>
	/// Row pitch of the exchange-rate lists; half of it offsets the first row so that row's center
	/// sits CELL_HEIGHT/2 below the panel's top edge.
	/// </summary>
	public const float CELL_HEIGHT = 68;
	/// <summary>
	/// Issuer codes that are stored in lstCards and later sent as the card type of a charge
	/// request.
	/// </summary>
	private const string ISS_VINA = "VNP";
	private const string ISS_MOBI = "VMS";
	private const string ISS_VIETTEL = "VTT";
	private const string ISS_VIETNAMMOBILE = "VNM";
	private const string ISS_MEGA = "MGC";

	private bool xuOn = true;
	private bool goldOn = true;
	private bool smsOn = true;
	private bool viettelOn = true;
	private int bitOn = -1;
	private bool vinaOn = true;
	private bool mobiOn = true;
	private bool megaOn = true;
	private bool vnmobiOn = true;
	/// <summary>
	/// Issuer codes in a fixed order, filled once in Start from the enabled flags. Both card tabs
	/// iterate it, so the first enabled issuer becomes the default selection in each.
	/// </summary>
	private List<string> lstCards = new List<string> ();

	void Start () {
		// Bit positions within BemContext.paymentSetting; bits 4 and 6 are not read here. For
		// example, setting 771 (bits 0, 1, 8, 9) turns on SMS, the IS_GATE_VIETTEL issuer, xu
		// cards and gold cards, and leaves the other issuers off.
		int IS_SMS = 1 << 0;
		int IS_GATE_VIETTEL = 1 << 1;
		int IS_VINAPHONE = 1 << 2;
		int IS_MOBIFONE = 1 << 3;
		int IS_MEGAVAS = 1 << 5;
		int IS_VIETNAM_MOBILE = 1<<7;
		int IS_CARD_ON = 1 << 8;
		int IS_GOLD_ON = 1 << 9;
		
		int setting = BemContext.GetInstance ().paymentSetting;
		
		smsOn = (setting & IS_SMS) == IS_SMS;
		viettelOn = (setting & IS_GATE_VIETTEL) == IS_GATE_VIETTEL;
		vinaOn = (setting & IS_VINAPHONE) == IS_VINAPHONE;
		mobiOn = (setting & IS_MOBIFONE) == IS_MOBIFONE;
		megaOn = (setting & IS_MEGAVAS) == IS_MEGAVAS;
		vnmobiOn = (setting & IS_VIETNAM_MOBILE) == IS_VIETNAM_MOBILE;
		xuOn = (setting & IS_CARD_ON) == IS_CARD_ON;
		goldOn = (setting & IS_GOLD_ON) == IS_GOLD_ON;
		bitOn = BemContext.GetInstance ().bitOn;
		
		// The order of these checks fixes the left-to-right order of issuer icons in both card
		// tabs.
		if(viettelOn)
			lstCards.Add(ISS_VIETTEL);
		if(vinaOn)
			lstCards.Add(ISS_VINA);
		if(mobiOn)
			lstCards.Add(ISS_MOBI);
		if(megaOn)
			lstCards.Add(ISS_MEGA);
		if(vnmobiOn)
			lstCards.Add(ISS_VIETNAMMOBILE);
		
		//group card gold
		if (goldOn) {
			InitCardGold ();
			InitTygiaCardGold ();
		} else {
			// With gold cards off, the gold tab button is hidden and the IAP tab is made active,
			// so the popup opens on the IAP tab.
			goBtnGold.SetActive (false);
			ButtonIapClick ();
		}
		
		//group card xu
		if(xuOn){
			InitCardXu ();
			InitTygiaCardXu ();
		}else{
			// Disabling xu cards only hides the tab button; no other tab is selected here.
			goBtnXu.SetActive (false);
		}

		//group array sms
		InitSms ();

		//group iap
		Debug.Log("---------charge ="+viettelOn+" "+vinaOn+" "+mobiOn);
		InitIap ();

		// When isOnSubmit is set, every tab button except IAP is hidden and only the IAP group
		// stays visible. This overrides the choices made above, although all lists were still
		// built.
		if (BemContext.GetInstance ().isOnSubmit) {
			goBtnGold.SetActive(false);
			goBtnXu.SetActive(false);
			goBtnSms.SetActive(false);
			goGroupGold.SetActive(false);
			goGroupXu.SetActive(false);
			goGroupSms.SetActive(false);
			goGroupIap.SetActive(true);
		}
	}

	/// <summary>
	/// Lays out one ItemCharge prefab per IapInfo down the panel, 110 units apart, with the first
	/// item's center 50 units below the top (100/2 is integer division). For example, view height
	/// 400 gives y = 150, 40, -70. The first item is pre-selected and its description and sku
	/// become the current purchase. The item's SMS-named fields are reused here: strServiceNumber
	/// holds the description and syntax holds the sku, and IapClick reads them back.
	/// </summary>
	private void InitIap(){
		UIPanel pSlider = goScrollIap.GetComponent<UIPanel>();
		float panel_size = pSlider.GetViewSize().y;
		float start_y_iap = 0f;
		start_y_iap = panel_size / 2f - 100/2;
		Debug.Log("start y InitIap = "+start_y_iap);
		bool isFirstIap = true;
		List<IapInfo> lst = BemContext.GetInstance().lstIapLegend;
		foreach(IapInfo iap in lst){
			Object prefap = Resources.Load("ItemCharge", typeof(Object));
			GameObject gameObjectIap = NGUITools.AddChild(goScrollIap,(GameObject)prefap);
			ButtonBaseScript btIap = gameObjectIap.GetComponent<ButtonBaseScript>();
			btIap.callback = new ButtonBaseCallback(IapClick);
			ItemChargeScript itemIap = gameObjectIap.GetComponent<ItemChargeScript>();
			itemIap.SetValue(iap.money, iap.description);
			itemIap.gmoney = iap.description;
			itemIap.money = iap.money;
			itemIap.strServiceNumber = iap.description;
			itemIap.syntax = iap.skuId;			
			gameObjectIap.transform.localPosition = new Vector2(0f, start_y_iap);
			if(isFirstIap){
				isFirstIap = false;
				itemIap.SetSelect(true);
				mCurrentIapDesc = iap.description;
				mCurrentIapSku = iap.skuId;
				goLabelDesc.GetComponent<UILabel>().text = mCurrentIapDesc;
			}
			start_y_iap -= 110;
			lstCardIap.Add(gameObjectIap);
		}
	}

	/// <summary>
	/// Spawned IAP items, scanned by IapClick to clear the previous selection.
	/// </summary>
	List<GameObject> lstCardIap = new List<GameObject> ();
	private string mCurrentIapDesc;
	private string mCurrentIapSku;
	/// <summary>
	/// Ignores clicks on an item that is already selected. Otherwise it deselects every selected
	/// item in lstCardIap, selects this one, and copies its description and sku (from
	/// strServiceNumber and syntax) into the current purchase and the description label.
	/// </summary>
	public void IapClick(GameObject go){
		ItemChargeScript itemIap = go.GetComponent<ItemChargeScript>();
		if(itemIap != null && !itemIap.mSelected){
			foreach(GameObject o in lstCardIap){
				ItemChargeScript oScript = o.GetComponent<ItemChargeScript>();
				if(oScript.mSelected){
					oScript.SetSelect(false);
				}
			}
			itemIap.SetSelect(true);
			mCurrentIapDesc = itemIap.strServiceNumber;
			mCurrentIapSku = itemIap.syntax;
			goLabelDesc.GetComponent<UILabel>().text = mCurrentIapDesc;
		}
	}
	
	/// <summary>
	/// Starts the Android purchase flow with mCurrentIapSku, which stays null if the IAP list was
	/// empty.
	/// </summary>
	public void ButtonChargeIapClick(){
		AndroidIap ();
	}
	
	//=== array sms ========
	private void InitSms(){
		// Builds the SMS list from lstSmsSyntax with the same layout as the IAP list (first center
		// 50 below the top, 110 apart), but only for entries whose tag type is "0". Other types
		// are skipped and leave no gap. The first shown entry is pre-selected and fills the
		// syntax, number and amount labels.
		UIPanel pSlider = goScrollSms.GetComponent<UIPanel>();
		float panel_size = pSlider.GetViewSize().y;
		float start_y = 0f;
		start_y = panel_size / 2f - 100/2;
		Debug.Log("start y = "+start_y);
		bool isFirst = true;
		List<SmsSyntax> lst = BemContext.GetInstance().lstSmsSyntax;
		foreach(SmsSyntax sms in lst){
			string serviceNumber = sms.serviceNumber.ToString ();
			string tag = sms.tag.ToString ();
			//tag format: type@money@gmoney
			Debug.Log("sms ="+serviceNumber+" "+sms.serviceCode+" "+sms.tag);
			// Splits the tag at its first and last '@'. For example, tag "0@10000@12000" gives
			// index1 1 and index2 7, so type "0", money "10000" and gmoney "12000". The tag needs
			// at least two '@' for the substring lengths to be non-negative.
			int index1 = sms.tag.IndexOf("@");
			int index2 = sms.tag.LastIndexOf("@");
			Debug.Log("@@@="+index1+" "+index2);
			string type = tag.Substring(0, index1);
			string money = tag.Substring(index1 + 1, index2 - index1 - 1);
			string gmoney = tag.Substring(index2 + 1, tag.Length - index2 - 1);
			Debug.Log("sms-------- "+type+" "+money+" "+gmoney);
			//if type sms available
			if(type.Equals("0")){
				Object prefabSms = Resources.Load("ItemCharge", typeof(Object));
				GameObject gameObjectSms = NGUITools.AddChild(goScrollSms,(GameObject)prefabSms);
				ButtonBaseScript btSms = gameObjectSms.GetComponent<ButtonBaseScript>();
				btSms.callback = new ButtonBaseCallback(SmsClick);
				ItemChargeScript itemSms = gameObjectSms.GetComponent<ItemChargeScript>();
				// The item shows the price in VND and the xu credited, and keeps the raw strings
				// so SmsClick can restore the labels from them.
				itemSms.SetValue(BemUtil.FormatCurrency(money)+" VND", BemUtil.FormatCurrency(gmoney)+" Xu");
				//save data for next steps
				itemSms.gmoney = gmoney;
				itemSms.money = money;
				itemSms.type = type;
				itemSms.syntax = sms.serviceCode;
				itemSms.strServiceNumber = serviceNumber;
				gameObjectSms.transform.localPosition = new Vector2(0f, start_y);
				if(isFirst){
					isFirst = false;
					itemSms.SetSelect(true);
					mCurrentSyntax = sms.serviceCode;
					mCurrentNumber = serviceNumber;
					goLabelSyntax.GetComponent<UILabel>().text = mCurrentSyntax;
					goLabelNumber.GetComponent<UILabel>().text = mCurrentNumber;
					goChargeMoney.GetComponent<UILabel>().text = BemUtil.FormatCurrency(money);
				}
				start_y -= 110;
				lstCardSms.Add(gameObjectSms);
			}
		}
	}
	/// <summary>
	/// Spawned SMS items. The current syntax and number start empty, so sending before any entry is
	/// shown builds a URI with an empty number and syntax.
	/// </summary>
	List<GameObject> lstCardSms = new List<GameObject> ();
	private string mCurrentSyntax = string.Empty;
	private string mCurrentNumber = string.Empty;
	/// <summary>
	/// Same deselect-then-select pattern as IapClick; copies the item's syntax, service number and
	/// formatted price into the current selection and its three labels.
	/// </summary>
	public void SmsClick(GameObject go){
		ItemChargeScript item = go.GetComponent<ItemChargeScript>();
		if(item != null && !item.mSelected){
			foreach(GameObject o in lstCardSms){
				ItemChargeScript oScript = o.GetComponent<ItemChargeScript>();
				if(oScript.mSelected){
					oScript.SetSelect(false);
				}
			}
			item.SetSelect(true);
			
			mCurrentSyntax = item.syntax;
			mCurrentNumber = item.strServiceNumber;
			goLabelSyntax.GetComponent<UILabel>().text = mCurrentSyntax;
			goLabelNumber.GetComponent<UILabel>().text = mCurrentNumber;
			goChargeMoney.GetComponent<UILabel>().text = BemUtil.FormatCurrency(item.money);
		}
	}
	/// <summary>
	/// Set by ButtonSendSmsClick and read later by runOnUiThreadSms on the Android UI thread; this
	/// field is how the text reaches that callback.
	/// </summary>
	private string urlSms;
	public void ButtonSendSmsClick(){
		// Builds sms:<number>&body=<syntax> <username>, with the player's username appended after
		// a space to the selected syntax.
		urlSms = "sms:"+mCurrentNumber+"&body="+mCurrentSyntax+" "+BemContext.GetInstance().mInfo.username;
		Debug.Log("url sms ="+urlSms);
		AndroidSendSms ();
	}
	
	//android native
	protected void AndroidSendSms() {
		// Gets the current Unity activity and posts runOnUiThreadSms to it through runOnUiThread,
		// so the Java call runs on the Android UI thread rather than Unity's thread.
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
		obj_Activity.Call( "runOnUiThread", new AndroidJavaRunnable(runOnUiThreadSms) );
	}
	private void runOnUiThreadSms() {
		// Creates a new instance of the named Java activity class and calls its sendSms with
		// urlSms; the using block disposes the Java reference afterwards.
		using (AndroidJavaObject secondActivity = new AndroidJavaObject("vn.game.gdg2016.UnityPlayerActivity")) {
			if (secondActivity != null){
					secondActivity.Call("sendSms", urlSms);
			}
		}
	}
	
	//native Iap
	protected void AndroidIap() {
		// Same hand-off as AndroidSendSms, but the posted callback passes mCurrentIapSku to the
		// Java iap method.
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
		obj_Activity.Call( "runOnUiThread", new AndroidJavaRunnable(runOnUiThreadIap) );
	}
	private void runOnUiThreadIap() {
		using (AndroidJavaObject secondActivity = new AndroidJavaObject("vn.game.gdg2016.UnityPlayerActivity")) {
			if (secondActivity != null){
				secondActivity.Call("iap", mCurrentIapSku);
			}
		}
	}
	
	//card gold
	List<GameObject> lstCardGold = new List<GameObject> ();
	/// <summary>
	/// Issuer code sent with a gold card charge; stays empty when no issuer is enabled, because the
	/// init loop then never runs.
	/// </summary>
	private string mCurrentCardGold = string.Empty;
	/// <summary>
	/// Places one Issiuer prefab per code in lstCards in a horizontal row, each 135 wide with 20
	/// between, the first center at the panel's left edge plus 77.5. For example, view width 700
	/// gives x = -272.5, -117.5, 37.5, 192.5. The switch maps each code to a sprite name and a
	/// display name. The first issuer is pre-selected and shown in the current-card label.
	/// </summary>
	private void InitCardGold(){
		UIPanel pSliderGold = goScrollCardGold.GetComponent<UIPanel>();
		float panel_size = pSliderGold.GetViewSize().x;
		float start_x_gold = 0f;
		float cell_width = 135;
		
		float cell_space = 20;
		start_x_gold = (-panel_size) / 2f + cell_width/2 + cell_space/2;
		bool isFirst = true;
		foreach(string card in lstCards){
			Object prefabIssiuer = Resources.Load("Issiuer", typeof(Object));
			GameObject goIssuer = null;
			ButtonBaseScript bt = null;
			
			string name = string.Empty;
			string full_name = string.Empty;
			switch(card){
			case ISS_VIETTEL:
				name = "card_viettel";
				full_name = "Viettel";
				break;
			case ISS_VINA:
				name = "card_vinaphone";
				full_name = "Vinaphone";
				break;
			case ISS_MOBI:
				name = "card_mobifone";
				full_name = "Mobifone";
				break;
			case ISS_VIETNAMMOBILE:
				name = "card_vnmobile";
				full_name = "VNMobile";
				break;
			case ISS_MEGA:
				name = "card_mega";
				full_name = "MegaCard";
				break;
			}

			goIssuer = NGUITools.AddChild(goScrollCardGold,(GameObject)prefabIssiuer);
			bt = goIssuer.GetComponent<ButtonBaseScript>();
			bt.SetSprite(name);
			bt.callback = new ButtonBaseCallback(CardGoldClick);
			CardTypeScript cardScript = goIssuer.GetComponent<CardTypeScript>();
			cardScript.code = card;
			cardScript.ope = full_name;
			goIssuer.transform.localPosition = new Vector2(start_x_gold, 0);
			if(isFirst){
				isFirst = false;
				cardScript.SetSelect(true);
				mCurrentCardGold = card;
				goLabelCurrentCardGold.GetComponent<UILabel>().text = full_name;
			}
			start_x_gold += cell_width + cell_space;
			lstCardGold.Add(goIssuer);
		}
	}

	/// <summary>
	/// Same deselect-then-select pattern; stores the issuer code for the charge request and shows
	/// the issuer's display name.
	/// </summary>
	public void CardGoldClick(GameObject go){
		CardTypeScript item = go.GetComponent<CardTypeScript>();
		if (item != null && !item.mSelected) {
			foreach(GameObject o in lstCardGold){
				CardTypeScript oScript = o.GetComponent<CardTypeScript>();
				if(oScript.mSelected){
					oScript.SetSelect(false);
				}
			}
			mCurrentCardGold = item.code;
			goLabelCurrentCardGold.GetComponent<UILabel>().text = item.ope;
			item.SetSelect(true);
		}
	}
	
	/// <summary>
	/// Reads lstCardVipLegend as flat pairs (money, gold) and adds one non-selectable TigiaItem row
	/// per pair, CELL_HEIGHT apart. For example, [10000, 12000, 20000, 25000] gives 2 rows, and
	/// with view height 400 they sit at y = 166 and 98. An odd trailing element is ignored because
	/// the count is halved with integer division.
	/// </summary>
	public void InitTygiaCardGold(){
		List<long> data = BemContext.GetInstance().lstCardVipLegend;
		int number = data.Count/2;
		Debug.Log("ty gia ="+number);
		UIPanel pSlider = goScrollTygiaGold.GetComponent<UIPanel>();
		float panel_size = pSlider.GetViewSize().y;
		float start_y = 0f;
		float start_x = 0f;

		start_y = panel_size / 2f - CELL_HEIGHT/2;
		for(int i = 0 ; i < number; i++){
			long money = data[2*i];
			long gMoney = data[2*i+1];
			Object postfab = Resources.Load("TigiaItem", typeof(Object));
			GameObject gameObjectTygia = null;
			ButtonBaseScript btTygia = null;
			gameObjectTygia = NGUITools.AddChild(goScrollTygiaGold,(GameObject)postfab);
			btTygia = gameObjectTygia.GetComponent<ButtonBaseScript>();
			btTygia.SetPostion(new Vector2(start_x, start_y));
			
			// Child labels are looked up by name, so the prefab must contain LabelMoney and
			// LabelGMoney children.
			GameObject labelMoney = gameObjectTygia.transform.Find("LabelMoney").gameObject;
			labelMoney.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(money);
			GameObject labelGMoney = gameObjectTygia.transform.Find("LabelGMoney").gameObject;
			labelGMoney.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(gMoney);
			
			start_y -= CELL_HEIGHT;
		}
	}

	//card xu
	List<GameObject> lstCardXu = new List<GameObject> ();
	private string mCurrentCardXu = string.Empty;
	/// <summary>
	/// Same layout, issuer mapping and default selection as InitCardGold, but into the xu scroll
	/// panel with its own item list and current code.
	/// </summary>
	private void InitCardXu(){
		UIPanel pSliderXu = goScrollCardXu.GetComponent<UIPanel>();
		float panel_size = pSliderXu.GetViewSize().x;
		float start_x_xu = 0f;
		float cell_width = 135;
		
		float cell_space = 20;
		start_x_xu = (-panel_size) / 2f + cell_width/2 + cell_space/2;
		bool isFirst = true;
		foreach(string card in lstCards){
			Object prefabIssiuer = Resources.Load("Issiuer", typeof(Object));
			GameObject goIssuer = null;
			ButtonBaseScript bt = null;
			
			string name = string.Empty;
			string full_name = string.Empty;
			switch(card){
			case ISS_VIETTEL:
				name = "card_viettel";
				full_name = "Viettel";
				break;
			case ISS_VINA:
				name = "card_vinaphone";
				full_name = "Vinaphone";
				break;
			case ISS_MOBI:
				name = "card_mobifone";
				full_name = "Mobifone";
				break;
			case ISS_VIETNAMMOBILE:
				name = "card_vnmobile";
				full_name = "VNMobile";
				break;
			case ISS_MEGA:
				name = "card_mega";
				full_name = "MegaCard";
				break;
			}
			
			goIssuer = NGUITools.AddChild(goScrollCardXu,(GameObject)prefabIssiuer);
			bt = goIssuer.GetComponent<ButtonBaseScript>();
			bt.SetSprite(name);
			bt.callback = new ButtonBaseCallback(CardXuClick);
			CardTypeScript cardScript = goIssuer.GetComponent<CardTypeScript>();
			cardScript.code = card;
			cardScript.ope = full_name;
			goIssuer.transform.localPosition = new Vector2(start_x_xu, 0);
			if(isFirst){
				isFirst = false;
				cardScript.SetSelect(true);
				mCurrentCardXu = card;
				goLabelCurrentCardXu.GetComponent<UILabel>().text = full_name;
			}
			start_x_xu += cell_width + cell_space;
			lstCardXu.Add(goIssuer);
		}
	}
	
	/// <summary>
	/// Same selection pattern as CardGoldClick, applied to the xu issuer list and label.
	/// </summary>
	public void CardXuClick(GameObject go){
		CardTypeScript item = go.GetComponent<CardTypeScript>();
		if (item != null && !item.mSelected) {
			foreach(GameObject o in lstCardXu){
				CardTypeScript oScript = o.GetComponent<CardTypeScript>();
				if(oScript.mSelected){
					oScript.SetSelect(false);
				}
			}
			mCurrentCardXu = item.code;
			goLabelCurrentCardXu.GetComponent<UILabel>().text = item.ope;
			item.SetSelect(true);
		}
	}
	
	/// <summary>
	/// Same as InitTygiaCardGold but reads lstCardLegend into the xu rate list.
	/// </summary>
	public void InitTygiaCardXu(){
		List<long> data = BemContext.GetInstance().lstCardLegend;
		int number = data.Count/2;
		Debug.Log("ty gia ="+number);
		UIPanel pSlider = goScrollTygiaXu.GetComponent<UIPanel>();
		float panel_size = pSlider.GetViewSize().y;
		float start_y = 0f;
		float start_x = 0f;

		start_y = panel_size / 2f - CELL_HEIGHT/2;
		for(int i = 0 ; i < number; i++){
			long money = data[2*i];
			long gMoney = data[2*i+1];
			Object postfab = Resources.Load("TigiaItem", typeof(Object));
			GameObject gameObjectTygia = null;
			ButtonBaseScript btTygia = null;
			gameObjectTygia = NGUITools.AddChild(goScrollTygiaXu,(GameObject)postfab);
			btTygia = gameObjectTygia.GetComponent<ButtonBaseScript>();
			btTygia.SetPostion(new Vector2(start_x, start_y));
			
			GameObject labelMoney = gameObjectTygia.transform.Find("LabelMoney").gameObject;
			labelMoney.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(money);
			GameObject labelGMoney = gameObjectTygia.transform.Find("LabelGMoney").gameObject;
			labelGMoney.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(gMoney);
			
			start_y -= CELL_HEIGHT;
		}
	}

	//==== charge card ======
	public void BtnDoChargeGoldClick(){
		//1 charge gold
		string cardCode = goCardCodeGold.GetComponent<UILabel>().text.Trim();
		string serial = goCardSeriesGold.GetComponent<UILabel>().text.Trim();
		// Both fields must be non-empty after trimming, and the serial may not contain an inner
		// space. Otherwise only a toast is shown and the popup stays open.
		if (cardCode.Equals(string.Empty) || serial.Equals(string.Empty) || serial.Contains(" ")) {
			ShowToastMessage ("Chưa nhập đủ giá trị!");
		} else {
			// On valid input a loading box is shown, the charge is sent for the selected issuer,
			// and the popup closes at once without waiting for a reply.
			ShowLoadingBox ();
			BemContext.GetInstance ().session.NapTheCao (mCurrentCardGold, cardCode,
			                                             serial, 1);
			ClosePopup ();
		}
	}
	public void BtnDoChargeXuClick(){
		//0 charge xu
		string cardCode = goCardCodeXu.GetComponent<UILabel>().text.Trim();
		string serial = goCardSeriesXu.GetComponent<UILabel>().text.Trim();
		// Same checks and flow as the gold charge, using the xu fields and issuer.
		if (cardCode.Equals(string.Empty) || serial.Equals(string.Empty) || serial.Contains(" ")) {
			ShowToastMessage ("Chưa nhập đủ giá trị!");
		} else {
			ShowLoadingBox ();
			BemContext.GetInstance ().session.NapTheCao (mCurrentCardXu, cardCode,
			                                             serial, 0);
			ClosePopup ();	
		}
	}

	/// <summary>
	/// Each tab handler gives its own button the tab-active sprite, resets the other three to
	/// tab-nomal, and shows only its matching group. Setting normalSprite as well as spriteName
	/// keeps the look when the button changes state.
	/// </summary>
	public void ButtonGoldClick(){
		goBtnGold.GetComponent<UISprite>().spriteName = "tab-active";
		goBtnGold.GetComponent<UIButton>().normalSprite = "tab-active";
		goBtnXu.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnXu.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnIap.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnIap.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnSms.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnSms.GetComponent<UIButton>().normalSprite = "tab-nomal";

		goGroupGold.SetActive (true);
		goGroupXu.SetActive (false);
		goGroupIap.SetActive (false);
		goGroupSms.SetActive (false);
	}
		
	public void ButtonXuClick(){
		goBtnGold.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnGold.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnXu.GetComponent<UISprite>().spriteName = "tab-active";
		goBtnXu.GetComponent<UIButton>().normalSprite = "tab-active";
		goBtnIap.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnIap.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnSms.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnSms.GetComponent<UIButton>().normalSprite = "tab-nomal";
		
		goGroupGold.SetActive (false);
		goGroupXu.SetActive (true);
		goGroupIap.SetActive (false);
		goGroupSms.SetActive (false);
	}
		
	public void ButtonSmsClick(){
		goBtnGold.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnGold.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnXu.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnXu.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnIap.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnIap.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnSms.GetComponent<UISprite>().spriteName = "tab-active";
		goBtnSms.GetComponent<UIButton>().normalSprite = "tab-active";
		
		goGroupGold.SetActive (false);
		goGroupXu.SetActive (false);
		goGroupIap.SetActive (false);
		goGroupSms.SetActive (true);
	}

	/// <summary>
	/// Also called from Start when gold cards are disabled, so this tab opens first.
	/// </summary>
	public void ButtonIapClick(){
		goBtnGold.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnGold.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnXu.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnXu.GetComponent<UIButton>().normalSprite = "tab-nomal";
		goBtnIap.GetComponent<UISprite>().spriteName = "tab-active";
		goBtnIap.GetComponent<UIButton>().normalSprite = "tab-active";
		goBtnSms.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnSms.GetComponent<UIButton>().normalSprite = "tab-nomal";
		
		goGroupGold.SetActive (false);
		goGroupXu.SetActive (false);
		goGroupIap.SetActive (true);
		goGroupSms.SetActive (false);
	}
}
