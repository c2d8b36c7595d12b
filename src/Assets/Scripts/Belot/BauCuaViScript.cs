/*
 * Shows one of six animal sprites on the child "SpriteVi" and animates this object's scale.
 * SetPostion and GetSize both take the child's width into account. ScaleDone plays a grow tween at
 * once. Through ScaleDone1 and ScaleDoneIE it also sets the same TweenScale to shrink four seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class BauCuaViScript : MonoBehaviour {

	private const int ACTION_HUOU = 1;
	
	private const int ACTION_BAU = 2;
	
	private const int ACTION_GA = 3;
	
	private const int ACTION_CA = 4;
	
	private const int ACTION_CUA = 5;
	
	private const int ACTION_TOM = 6;

	
	public long mKoin;
	public int type;
	public float mCurrentScale = 1.0f;
	
	public void setTypeVi(int type)
	{
		UISprite spriteVi = transform.Find ("SpriteVi").GetComponent<UISprite> ();
		// A type outside 1 to 6 leaves the current sprite unchanged.
		switch (type) {
		case ACTION_HUOU:
			spriteVi.spriteName = "x_huou";
			break;
			
		case ACTION_BAU:
			spriteVi.spriteName = "x_bau";
			break;
			
		case ACTION_GA:
			spriteVi.spriteName = "x_ga";
			break;
			
		case ACTION_CA:
			spriteVi.spriteName = "x_ca";
			break;
			
		case ACTION_CUA:
			spriteVi.spriteName = "x_cua";
			break;
			
		case ACTION_TOM:
			spriteVi.spriteName = "x_tom";
			break;
		}
	}


	public void SetPostion(Vector2 pos)
	{
		float widthNumObj = transform.Find ("SpriteVi").GetComponent<UISprite> ().width ;
		// Shifts the object right by a quarter of the child's width, so a 40-wide child gives
		// pos.x + 10.
		transform.localPosition = new Vector2 (pos.x + widthNumObj/4, pos.y);
	}
	
	public Vector2 GetSize()
	{
		float widthNumObj = transform.Find ("SpriteVi").GetComponent<UISprite> ().width ;
		float width = GetComponent<UISprite> ().width + widthNumObj/2;
		float height = GetComponent<UISprite> ().height;
		
		return new Vector2(width, height);
	}
	
	public void ScaleDone()
	{
		// The coroutine starts first but waits 4 seconds. The grow tween from 0.2 to mCurrentScale
		// over 1 second plays now. The shrink tween later reconfigures this same TweenScale.
		ScaleDone1 ();
		TweenScale tween = GetComponent<TweenScale> ();
		tween.RemoveOnFinished (new EventDelegate(ScaleDone));
		tween.ResetToBeginning ();
		gameObject.transform.localScale = new Vector3(300, 300, mCurrentScale);
		tween.duration = 1;
		tween.from = new Vector3 (0.2f, 0.2f, mCurrentScale);
		tween.to = new Vector3 (mCurrentScale, mCurrentScale, mCurrentScale);
		tween.PlayForward ();
	}

	public IEnumerator ScaleDoneIE()
	{
		yield return new WaitForSeconds(4);
			TweenScale tween = GetComponent<TweenScale> ();
			tween.RemoveOnFinished (new EventDelegate(ScaleDone));
			tween.ResetToBeginning ();
			gameObject.transform.localScale = new Vector3(30, 30, mCurrentScale);
			tween.duration = 1;
			tween.from = new Vector3 (mCurrentScale, mCurrentScale, mCurrentScale);
			tween.to = new Vector3 (0.2f, 0.2f, mCurrentScale);
			tween.PlayForward ();
	}

	public void ScaleDone1()
	{
		StartCoroutine (ScaleDoneIE ());
	}
}
