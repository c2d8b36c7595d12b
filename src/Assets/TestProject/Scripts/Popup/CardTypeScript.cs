using UnityEngine;

// A card issuer button of the top-up popup (prefab "Issiuer"): its code (VTT, VNP, ...), its shown name, and
// whether it is the chosen one (its highlight shows).
public class CardTypeScript : MonoBehaviour
{
	public string code;
	public string ope;
	public bool mSelected;

	public void SetSelect(bool selected)
	{
		mSelected = selected;
		transform.Find("SpriteSelect").gameObject.SetActive(selected);
	}
}
