/*
 * Shows one merchant row with name and phone, and opens the merchant's Facebook address when its
 * button handler runs.
 */
using UnityEngine;
using bem.proto;

public class CellXuMerchant : MonoBehaviour 
{
	public int mRowIndex = -1;
	
	public MerchanrInfo merchant = null;
	
	public GameObject goReceived;
	public GameObject goReceive;
	
	public void SetPostion(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetXuMerchant(int index, MerchanrInfo proto)
	{
		this.merchant = proto;
		
		Transform tfSpriteBgr = transform.Find("SpriteBgr");
		Transform tfLabelMerchantName = transform.Find("LabelMerchantName");
		Transform tfLabelMerchantPhone = transform.Find("LabelMerchanrPhone");
		
		// Here even indices get the fully transparent background, the opposite parity from the
		// other row scripts; index 0 is cleared, index 1 keeps its colour.
		if(index%2 == 0)
		{
			tfSpriteBgr.GetComponent<UISprite>().color = new Color(0, 0, 0, 0);
		}
		
		tfLabelMerchantName.GetComponent<UILabel>().text = merchant.screenname;
		tfLabelMerchantPhone.GetComponent<UILabel>().text = merchant.mobile;
		
	}
	
	public void ButtonFacebookClick()
	{
		Application.OpenURL(merchant.facebook);
	}
}
