/*
 * Shows a formatted currency amount on the UILabel, adding a plus sign when positive.
 */
using UnityEngine;

public class LabelKoinScript : EffectBaseScript
{
	public void SetKoin(long koin)
	{
		string text = BemUtil.FormatCurrency (koin);
		if (koin > 0)
			text = "+" + text;

		UILabel label = this.gameObject.GetComponent<UILabel>();
		label.text = text;

		// Zero leaves the label blank.
		if (koin == 0)
			label.text = string.Empty;
	}

	public Vector2 GetLabelSize()
	{
		UILabel label = this.gameObject.GetComponent<UILabel>();
		return new Vector2 (label.width, label.height);
	}
}
