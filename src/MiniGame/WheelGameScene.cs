/*
 * Drives the lucky-wheel screen: it labels the day-login and friend-count reward buttons from
 * pairs of values in mQuayInfo, and passes the spin button to WheelScript. WheelScript.StartQuay
 * sends the request, and the GET_QUAY reply arrives here in OnDispatch. OnDispatch then hands the
 * inner and outer target indices to WheelScript and stores the reward amounts. When the inner
 * wheel stops, WheelScript calls one of the two message methods, which show the amounts and add
 * moneyAdded to the stored balance.
 */
using System;
using UnityEngine;
using bem.proto;
using bem;

public class WheelGameScene:BaseScene {	
	public GameObject goWheel;
	WheelScript wheelScript;

	long moneyAdded;
	long moneyAddedByLogn;
	long moneyAddedByFriend;
	long moneyAddedByQuay;

	public WheelGameScene(){
	}

	void Start () {
		base.Start();
		wheelScript = goWheel.GetComponent<WheelScript>();
		InitByDay();
		InitByFriend();
	}
	void InitByDay(){
		// The list holds pairs, so button i shows elements 2i and 2i+1; a count of 10 labels
		// BtnDay0 to BtnDay4, and an odd last element is ignored.
		for (int i=0; i<BemContext.GetInstance().mQuayInfo.lstValueByDateLogin.Count/2; i++){
			GameObject.Find("AnchorRight/BtnDay"+i+"/Label").GetComponent<UILabel>().text= "Ngày "+BemContext.GetInstance().mQuayInfo.lstValueByDateLogin[2*i]+"/"+BemContext.GetInstance().mQuayInfo.lstValueByDateLogin[2*i+1];
		}
	}

	void InitByFriend(){
		for (int i=0; i<BemContext.GetInstance().mQuayInfo.lstValueByFriendList.Count/2; i++){
			GameObject.Find("AnchorLeft/BtnFriend"+i+"/Label").GetComponent<UILabel>().text= ""+BemContext.GetInstance().mQuayInfo.lstValueByFriendList[2*i]+" Bạn /"+BemContext.GetInstance().mQuayInfo.lstValueByFriendList[2*i+1];
		}
	}
	// Update is called once per frame
	void Update () {
		base.Update();
	}
	public override void OnDispatch(KEvent kEvent)
	{
		base.OnDispatch(kEvent);
		switch (kEvent.eventId) {
			case Protocol.GET_QUAY: {
					// The turn is taken off before the wheel stops, so WheelScript's later
					// mQuayTotal > 0 check sees the turns that remain.
					BemContext.GetInstance().mQuayInfo.mQuayTotal--;

				// The reply holds eight values: 0 inner index, 1 wheel money, 2 day button index,
				// 3 login money, 4 outer index, 5 friend button index, 6 friend money, 7 total.
				// Setting result is what lets WheelScript begin to slow down.
				CommonVectorValue rc = (CommonVectorValue)kEvent.dataObject;
					for (int i=0; i<rc.lstIntValue.Count; i++){
						UnityEngine.Debug.Log("GET_QUAY "+rc.lstIntValue[i]);
					}
				//result inside wheel
				wheelScript.result = (int)rc.lstIntValue[0];
				moneyAddedByQuay = rc.lstIntValue[1];

				//result outside wheel
				wheelScript.resultOutside = (int)rc.lstIntValue[4];
				moneyAddedByLogn = rc.lstIntValue[3];
				moneyAddedByFriend = rc.lstIntValue[6];

				//Total money added
				moneyAdded = rc.lstIntValue[7];

				//Turn that have been recieve
				int indexOfDateLogin = (int)rc.lstIntValue[2];
				int indexOfFriendNumber = (int)rc.lstIntValue[5];
				// A value of -1 marks no day reward, and only indices below 5 match a button here.
				if (indexOfDateLogin != -1&&indexOfDateLogin<5){
					GameObject.Find("AnchorRight/BtnDay"+indexOfDateLogin).GetComponent<UISprite>().spriteName = "bt_all_blue";
				}
				if (indexOfFriendNumber != -1&&indexOfFriendNumber<4){
					GameObject.Find("AnchorLeft/BtnFriend"+indexOfFriendNumber).GetComponent<UISprite>().spriteName = "bt_all_blue";
				}
			}
		break;
		}
	}
	
	public void BtnQuayClick(){
		// With no turns left, the click does nothing and no request is sent.
		if (BemContext.GetInstance().mQuayInfo.mQuayTotal <= 0) return;
		wheelScript.StartQuay();
	}
	
	public void BtnGoTpGame(){
		Application.LoadLevel("SceneGames");
	}

	public void ShowMessageConQuayTiep()
	{
		// The shown balance is moneyAdded plus the balance before it is changed below, so it
		// equals the new balance.
		ShowMessageBox("Bạn đã được cộng tổng số"+BemUtil.FormatCurrency(moneyAdded)+" vào tài khoản, tài khoản hiện tại của bạn là:"+
		               BemUtil.FormatCurrency(moneyAdded+BemContext.GetInstance().mInfo.balance)
		               +"\n"+
		               "-Tiền thưởng vòng quay: "+BemUtil.FormatCurrency(moneyAddedByQuay)+"\n"+
		               "-Tiền thưởng số lượng bạn: "+BemUtil.FormatCurrency(moneyAddedByFriend)+"\n"+
		               "-Tiền thưởng đăng nhập hàng ngày: "+BemUtil.FormatCurrency(moneyAddedByLogn));
		// Each finished spin calls this once, so the total is added once per reply.
		BemContext.GetInstance().mInfo.balance += moneyAdded;
	}

	public void ShowMessageQuayXong()
	{
		// Without a UI Root the method returns before the balance is changed.
		GameObject goRoot = GameObject.Find("UI Root");
		if (goRoot == null) 
			return;

		UnityEngine.Object prefab = Resources.Load("PanelQuayXong", typeof(UnityEngine.Object));
		GameObject go = NGUITools.AddChild(goRoot, (GameObject)prefab);
		
		go.GetComponent<PanelQuayXong>().SetMessage("Bạn đã thực hiện hết số lượt quay may mắn, bạn đã được cộng "+BemUtil.FormatCurrency(moneyAdded)+
		                                            " vào tài khoản, tài khoản hiện tại của bạn là:"+BemUtil.FormatCurrency(moneyAdded+BemContext.GetInstance().mInfo.balance)
		                                            +"\n"+
		                                            "-Tiền thưởng vòng quay: "+BemUtil.FormatCurrency(moneyAddedByQuay)+"\n"+
		                                            "-Tiền thưởng số lượng bạn: "+BemUtil.FormatCurrency(moneyAddedByFriend)+"\n"+
		                                            "-Tiền thưởng đăng nhập hàng ngày: "+BemUtil.FormatCurrency(moneyAddedByLogn));
		BemContext.GetInstance().mInfo.balance += moneyAdded;
	}
}
