/*
 * Spins two wheels, an inner ring of money pieces and an outer multiplier ring, using
 * constant-acceleration motion: each frame the angle is x0 + w0·t + a·t²/2. StartQuay resets both
 * wheels and sends the request. Each wheel speeds up to a cruise speed and holds it until the
 * scene sets result or resultOutside. It then works out a deceleration that brings the wheel to
 * rest on the target segment after extra full laps. When the inner wheel stops, it calls back
 * WheelGameScene on the UI Root.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class WheelScript :MonoBehaviour {
	//inside wheel properties
	float a = 200;
	float DEFAULT_A = 200; //gia toc, tinh bang do/s2
	float mCurrentAngle;
	bool mOnQuay;
	float x0;//goc goc ban dau
	float w0;//van toc goc ban dau, do/s, sau khi có van toc gốc phải set a bang 0
	float w;//van toc goc
	float t;
	
	float mSToStop;
	bool mOnStop;
	
	public GameObject goWheel;

	public int result = -1;

	//outside
	float mOutsideCurrentAngle;
	bool mOutsideOnQuay;
	float aOutside = 200; //gia toc, tinh bang do/s2
	float DEFAULT_OUTSIDE_A = 20; 
	float xOutside0;//goc goc ban dau
	float wOutside0;//van toc goc ban dau, do/s, sau khi có van toc gốc phải set a bang 0
	float wOutside;//van toc goc
	float tOutside;
	
	float mOutsideSToStop;
	bool mOutsideOnStop;
	
	public GameObject goOutsideWheel;
	
	public int resultOutside = -1;
	
	// Use this for initialization
	void Start () {
		InitWheelPiece();
		InitWheelOutside();
	}
	
	void InitWheelOutside()
	{
		// Each segment uses a triple: the first two values are shown as the VIP range and the
		// third follows the X.
		for (int i=0; i<BemContext.GetInstance().mQuayInfo.lstValueOutside.Count/3; i++){
			GameObject.Find("OutsideWheel/Sprite_"+(i)+"/LabelX").GetComponent<UILabel>().text = "X"+BemContext.GetInstance().mQuayInfo.lstValueOutside[3*i+2];
			GameObject.Find("OutsideWheel/Sprite_"+(i)+"/LabelR").GetComponent<UILabel>().text = "(Vip "+BemContext.GetInstance().mQuayInfo.lstValueOutside[3*i]+" - "+BemContext.GetInstance().mQuayInfo.lstValueOutside[3*i+1]+")";
		}

		int vipLevel = BemContext.GetInstance().mInfo.vipLevel;
		int index = 0;
		// The first segment whose range holds vipLevel is chosen, with index 0 if none match.
		for (int i=0; i<BemContext.GetInstance().mQuayInfo.lstValueOutside.Count/3; i++){
			if (vipLevel>=BemContext.GetInstance().mQuayInfo.lstValueOutside[3*i]&&vipLevel<=BemContext.GetInstance().mQuayInfo.lstValueOutside[3*i+1]){
				index = i;
				break;
			}
		}
		// Segments are taken as 72 degrees each here; index 2 gives 144.
		float defaultAngle = index*360/5f;
		goOutsideWheel.transform.rotation= Quaternion.Euler(0,0,defaultAngle);
		UnityEngine.Debug.Log ("---------current vip ="+index);
	}
	
	void InitWheelPiece()
	{
		List<string> lst = new List<string>();
		
		for (int i=0; i<BemContext.GetInstance().mQuayInfo.lstValueInside.Count; i++){
			lst.Add(BemUtil.FormatCurrency(BemContext.GetInstance().mQuayInfo.lstValueInside[i]));
		}
		
		// For example, 8 values give 45 degrees, so the pieces sit at 0, -45, -90 and so on.
		float defaultDegree = 360f/lst.Count;
		
		float defaultAngle = 0;
		UnityEngine.Debug.Log ("default degree = "+defaultDegree);
		
		for (int i=0; i<lst.Count; i++){
			UnityEngine.Object prefab = Resources.Load("MiniGame/WheelPiece", typeof(UnityEngine.Object));
			GameObject go = NGUITools.AddChild(goWheel, (GameObject)prefab);
			go.transform.Find("Label").gameObject.GetComponent<UILabel>().text = lst[i];
			if (i%2 == 1){
				go.GetComponent<UISprite>().spriteName = "quay_layer_01";
			}
			go.transform.rotation= Quaternion.Euler(0,0,defaultAngle);
			defaultAngle -= defaultDegree;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (mOnQuay){
			quay(Time.deltaTime);
		}
		
		if (mOutsideOnQuay){
			quayOutside(Time.deltaTime);
		}
	}
	
	void quay(float deltaTime ){
		t+=deltaTime;
		w = w0 +a*t;
		// The stop is planned only once the speed is above 300 deg/s and a result has arrived;
		// until then the else branch keeps the wheel turning.
		if (w>300&&mOnStop == false&&result != -1){
			float degree = 360f / BemContext.GetInstance().mQuayInfo.lstValueInside.Count;
			CalculateToStopByTarget(result*degree);
		}else if (mOnStop == true && w <=0){
			UnityEngine.Debug.Log ("T = "+t+"   "+ mCurrentAngle);
			mOnQuay = false;
			t = 0;
			x0 = mCurrentAngle;
			if (BemContext.GetInstance().mQuayInfo.mQuayTotal>0){
				GameObject.Find("UI Root").GetComponent<WheelGameScene>().ShowMessageConQuayTiep();
			}else{
				GameObject.Find("UI Root").GetComponent<WheelGameScene>().ShowMessageQuayXong();
			}
		}
		else{
			// Past 300 deg/s the wheel stops speeding up and keeps the speed it has.
			if (w>300 && mOnStop== false){
				a = 0;
				w0 = w;
				x0 = mCurrentAngle;
			}
			mCurrentAngle = x0+w0*t + a * t*t/2;
			
			goWheel.transform.rotation = Quaternion.Euler(0,0,mCurrentAngle);
		}
	}
	
	void CalculateToStopByTarget(float degree){
		mOnStop = true;
		w0 = w;
		// With mCurrentAngle 500, lap is 1, so the distance is 1440 - 500 + degree and the wheel
		// ends at 4·360 + degree, which is the target modulo 360.
		int lap = (int)mCurrentAngle/360;
		//add 3 lap to stop
		mSToStop = (lap+3) *360- mCurrentAngle +degree;
		x0 = mCurrentAngle;
		// A steady slowdown to zero averages w0/2, so the time is 2S/w0. The next line reduces to
		// a = -w0/T; w0 = 300 and S = 1200 give T = 8 and a = -37.5.
		float tToStop = 2*mSToStop/w0;
		a = 2 * (mSToStop -w0*tToStop)/(tToStop*tToStop);
		t = 0;
	}
	
	
	void quayOutside(float deltaTime ){
		tOutside+=deltaTime;
		wOutside = wOutside0 +aOutside*tOutside;
		if (wOutside>100&&mOutsideOnStop == false&&resultOutside != -1){
			// The segment size uses the triple count, and the speed threshold here is 100 deg/s.
			float outsideDegree = 360f / (BemContext.GetInstance().mQuayInfo.lstValueOutside.Count/3);
			CalculateOutsideToStopByTarget(resultOutside*outsideDegree);
		}else if (mOutsideOnStop == true && wOutside <=0){
			mOutsideOnQuay = false;
			tOutside = 0;
			xOutside0 = mOutsideCurrentAngle;
		}
		else{
			if (wOutside>100 && mOutsideOnStop== false){
				aOutside = 0;
				wOutside0 = wOutside; xOutside0 = mOutsideCurrentAngle; tOutside = 0;
			}
			mOutsideCurrentAngle = xOutside0+wOutside0*tOutside + aOutside * tOutside*tOutside/2;
			
			goOutsideWheel.transform.rotation = Quaternion.Euler(0,0,mOutsideCurrentAngle);
		}
	}
	
	void CalculateOutsideToStopByTarget(float degree){
		mOutsideOnStop = true;
		wOutside0 = wOutside;
		int lap = (int)mOutsideCurrentAngle/360;
		//add 2 lap to stop
		mOutsideSToStop = (lap+2) *360- mOutsideCurrentAngle +degree;
		xOutside0 = mOutsideCurrentAngle;
		float tToStop = 2*mOutsideSToStop/wOutside0;
		aOutside = 2 * (mOutsideSToStop -wOutside0*tToStop)/(tToStop*tToStop);
		tOutside = 0;
	}
	
	public void StartQuay(){
			// A new spin cannot start while either wheel is still moving.
			if (mOnQuay ||mOutsideOnQuay){
				return;
			}
			// The results are cleared before the request, so neither wheel stops on the previous
			// spin's target.
			result = -1;
			resultOutside = -1;
		BemContext.GetInstance().session.GetQuay();
			//reset stage inside wheel		
			w0 = 0;
			w = 0;
			t = 0;
			a = DEFAULT_A;
			mSToStop = 0;
			mOnStop = false;
			mOnQuay = !mOnQuay;
			wOutside0 = 0; tOutside = 0; aOutside = DEFAULT_OUTSIDE_A; mOutsideOnStop = false; mOutsideOnQuay = true;
	}
}
