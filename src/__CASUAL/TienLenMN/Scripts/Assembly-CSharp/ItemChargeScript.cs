/*
 * One selectable charge option. Its public fields hold the option's data and are set from outside.
 * SetValue writes two labels, and SetSelect swaps the background between the active and normal
 * sprites.
 */
using UnityEngine;

public class ItemChargeScript : MonoBehaviour
{
	public string strServiceNumber;
	public string syntax;
	public string money;
	public string gmoney;
	public string type;
	public bool mSelected = false;

	// gameobject money
	public GameObject goMoney =null;
	public GameObject goXu = null;
	
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void SetValue(string money, string xu)
	{
		goMoney.GetComponent<UILabel>().text = money;
		goXu.GetComponent<UILabel>().text = xu;
	}

	public void SetSelect(bool selected)
	{
		mSelected = selected;
		if (mSelected) {
			gameObject.GetComponent<UISprite>().spriteName = "bg-sms-active";
			// normalSprite is changed as well, so that the button shows the selected sprite again
			// whenever it returns to its normal state.
			gameObject.GetComponent<UIButton>().normalSprite = "bg-sms-active";
		}
		else
		{
			gameObject.GetComponent<UISprite>().spriteName = "bg-sms";
			gameObject.GetComponent<UIButton>().normalSprite = "bg-sms";
		}
	}
}
