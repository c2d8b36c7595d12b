/*
 * Shows one history entry of a three-dice result. setPointSicbo splits a three-digit point into
 * its decimal digits and maps each digit from 1 to 6 to a sprite path under BauCua. It loads those
 * sprites from Resources into three UI2DSprite children and writes the entry number into
 * Label_Stt.
 */
using UnityEngine;

public class CellHistoryScript : MonoBehaviour {


	// Use this for initialization
	public void Start () {
	
	}

	[UnityEngine.HideInInspector]
	public void setPointSicbo(int point, int stt)
	{
		// Decimal split of the point: 352 gives first 3, second 5, third 2.
		int fPoint = point / 100;
		int sPoint = (point % 100) / 10;
		int tPoint = (point % 100) % 10;
		
		Transform tfSpritePoint1 = this.transform.Find("SpritePoint1");
		Transform tfSpritePoint2 = this.transform.Find("SpritePoint2");
		Transform tfSpritePoint3 = this.transform.Find("SpritePoint3");
		Transform tfLabelStt = this.transform.Find ("Label_Stt");
		
		string nameSpriteFirstPoint = string.Empty;
		string nameSpriteSecondPoint = string.Empty;
		string nameSpriteThirdPoint= string.Empty;
		
		Debug.Log ("POINT ===="+fPoint+"      "+sPoint+"      "+ tPoint);
		
		// Digits outside 1 to 6, such as 0 or 7, match no case and leave the name at string.Empty.
		switch (fPoint) {
		case 1:
			nameSpriteFirstPoint = "BauCua/x_huou";
			break;
		case 2:
			nameSpriteFirstPoint = "BauCua/x_bau";
			break;
		case 3:
			nameSpriteFirstPoint = "BauCua/x_ga";
			break;
		case 4:
			nameSpriteFirstPoint = "BauCua/x_ca";
			break;
		case 5:
			nameSpriteFirstPoint = "BauCua/x_cua";
			break;
		case 6:
			nameSpriteFirstPoint = "BauCua/x_tom";
			break;
		}
		
		// Uses the same digit-to-sprite table as the first die.
		switch (sPoint) {
		case 1:
			nameSpriteSecondPoint = "BauCua/x_huou";
			break;
		case 2:
			nameSpriteSecondPoint = "BauCua/x_bau";
			break;
		case 3:
			nameSpriteSecondPoint = "BauCua/x_ga";
			break;
		case 4:
			nameSpriteSecondPoint = "BauCua/x_ca";
			break;
		case 5:
			nameSpriteSecondPoint = "BauCua/x_cua";
			break;
		case 6:
			nameSpriteSecondPoint = "BauCua/x_tom";
			break;
		}
		
		// Uses the same digit-to-sprite table again for the third die.
		switch (tPoint) {
		case 1:
			nameSpriteThirdPoint = "BauCua/x_huou";
			break;
		case 2:
			nameSpriteThirdPoint = "BauCua/x_bau";
			break;
		case 3:
			nameSpriteThirdPoint = "BauCua/x_ga";
			break;
		case 4:
			nameSpriteThirdPoint = "BauCua/x_ca";
			break;
		case 5:
			nameSpriteThirdPoint = "BauCua/x_cua";
			break;
		case 6:
			nameSpriteThirdPoint = "BauCua/x_tom";
			break;
		}
		
		// The as Sprite cast gives null instead of throwing when nothing Sprite-typed is loaded
		// from the path.
		tfSpritePoint1.GetComponent<UI2DSprite>().sprite2D = Resources.Load(nameSpriteFirstPoint, typeof(Sprite)) as Sprite;
		tfSpritePoint2.GetComponent<UI2DSprite>().sprite2D = Resources.Load(nameSpriteSecondPoint, typeof(Sprite)) as Sprite;
		tfSpritePoint3.GetComponent<UI2DSprite>().sprite2D = Resources.Load(nameSpriteThirdPoint, typeof(Sprite)) as Sprite;
		tfLabelStt.GetComponent<UILabel> ().text = "" + stt;
	}
}
