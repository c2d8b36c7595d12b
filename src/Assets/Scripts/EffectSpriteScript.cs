/*
 * Shows a text effect on an NGUI label child named "Label". A sprite name can be looked up to get
 * display text and a positive flag, or the text and flag can be passed in directly. The label is
 * then tinted yellow if positive and gray if not, and the object is scaled to SCALE. The
 * isPositive field is the state shared between the lookup switch and the two setters, so the
 * lookup must run before the color is chosen.
 */
using UnityEngine;

public class EffectSpriteScript : EffectBaseScript
{
	/// <summary>
	/// Applied to both axes by SetSpriteName and SetText, so each shown effect is drawn at 1.2
	/// times its prefab size.
	/// </summary>
	private static readonly float SCALE = 1.2f;
	/// <summary>
	/// Set as a side effect of GetTextFromSpriteName or directly by SetText. It persists between
	/// calls, so a later lookup that matches no case keeps the previous value.
	/// </summary>
	private bool isPositive = false;

	public void SetSpriteName (string spriteName)
	{
		// This call must come before the color test below, because its switch is what updates
		// isPositive. For an unknown name the text is empty and isPositive stays as it was (false
		// on a fresh object), which gives an empty gray label.
		string text = GetTextFromSpriteName (spriteName);

		// Looked up by child name on every call. The object needs a child called "Label" carrying
		// a UILabel, or Find returns null and the call fails.
		UILabel label = this.gameObject.transform.Find ("Label").GetComponent<UILabel> ();
		label.text = text;

		if (isPositive)
			label.color = Color.yellow;
		else 
			label.color = Color.gray;

		this.transform.localScale = new Vector2 (SCALE, SCALE);
	}
	public void SetText (string text, bool isPositive)
	{
		// Stored in the field as well, so a later SetSpriteName whose name matches no case reuses
		// this flag for its color.
		this.isPositive = isPositive;
		
		UILabel label = this.gameObject.transform.Find ("Label").GetComponent<UILabel> ();
		label.text = text;
		
		if (isPositive)
			label.color = Color.yellow;
		else 
			label.color = Color.gray;

		this.transform.localScale = new Vector2(SCALE,SCALE);
	}

	/// <summary>
	/// Returns the label's width and height, not any sprite's, so callers laying out the effect get
	/// the size of the text box.
	/// </summary>
	public Vector2 GetSpriteSize(){
		return GetLabelSize ();
	}
	
	/// <summary>
	/// Sets the depth on the UISprite attached to this object itself, not on the Label child, so
	/// the label's own draw order is unchanged.
	/// </summary>
	public void SetDepth(int depth)
	{
		UISprite sprite = this.gameObject.GetComponent<UISprite>();
		sprite.depth = depth;
	}

	public Vector2 GetLabelSize()
	{
		UILabel label = this.gameObject.transform.Find ("Label").GetComponent<UILabel> ();
		return new Vector2 (label.width, label.height);
	}

	public string GetTextFromSpriteName (string name)
	{
		// Returned as is when no case matches, so an unknown name yields an empty string and
		// leaves isPositive untouched.
		string text = string.Empty;
		switch(name)
		{
		// Every case sets both the text and isPositive. The prefixes group the names, and every
		// xd_ case is positive.
		case "mb_ansap" : text = "Ăn sập cả làng"; isPositive = true; break;
		case "mb_basanh" : text = "Ba sảnh"; isPositive = true; break;
		case "mb_bathung" : text = "Ba thùng"; isPositive = true; break;
		case "mb_binhlung" : text = "Binh lủng"; isPositive = false; break;
		case "mb_culu" : text = "Cù lũ"; isPositive = true; break;
		case "mb_culuchigiua" : text = "Cửu lục chi giữa"; isPositive = true; break;
		case "mb_doi" : text = "Đôi"; isPositive = true; break;
		case "mb_lucphebon" : text = "Lục phế bôn"; isPositive = true; break;
		case "mb_mauthau" : text = "Mậu thầu"; isPositive = true; break;
		case "mb_rongcuon" : text = "Rồng cuốn"; isPositive = true; break;
		case "mb_samco" : text = "Sám cô"; isPositive = true; break;
		case "mb_samcochicuoi" : text = "Sám cô chi cuối"; isPositive = true; break;
		case "mb_sanh" : text = "Sảnh"; isPositive = true; break;
		case "mb_sanhrong" : text = "Sảnh rồng"; isPositive = true; break;
		case "mb_sapbachi" : text = "Sập ba chi"; isPositive = true; break;
		case "mb_thu" : text = "Thú"; isPositive = true; break;
		case "mb_thung" : text = "Thùng"; isPositive = true; break;
		case "mb_thungphasanh" : text = "Thùng phá sảnh"; isPositive = true; break;
		case "mb_thungphasanhchidau" : text = "Thùng phá sảnh chi đầu"; isPositive = true; break;
		case "mb_thungphasanhchigiua" : text = "Thùng phá sảnh chi giữa"; isPositive = true; break;
		case "mb_tuquy" : text = "Tứ quý"; isPositive = true; break;
		case "mb_tuquychidau" : text = "Tứ quý chi đầu"; isPositive = true; break;
		case "mb_tuquychigiua" : text = "Tứ quý chi giữa"; isPositive = true; break;
		case "stt_2_tuquy" : text = " Hai tứ quý"; isPositive = true; break;
		case "stt_an" : text = "Ăn cây"; isPositive = true; break;
		case "stt_bao_xam_thanh_cong" : text = "Báo Xâm thành công"; isPositive = true; break;
		case "stt_bao_xam_xit" : text = "Báo Xâm thất bại"; isPositive = false; break;
		case "stt_chay" : text = "Cháy"; isPositive = false; break;
		case "stt_den" : text = "Ù đền"; isPositive = false; break;
		case "stt_thang" : text = "Thắng"; isPositive = true; break;
		case "stt_thoi_3_doithong" : text = "Thối 3 đôi thông"; isPositive = false; break;
		case "stt_thoi_4_doithong" : text = "Thối 4 đôi thông"; isPositive = false; break;
		case "stt_thoi_tuquy" : text = "Thối tứ quý"; isPositive = false; break;
		case "stt_thoi2" : text = "Thối 2"; isPositive = false; break;
		case "stt_thua_cong" : text = "Thua cóng"; isPositive = false; break;
		case "stt_thua" : text = "Thua"; isPositive = false; break;
		case "stt_tl_4_samco" : text = "4 Sám cô"; isPositive = true; break;
		case "stt_tl_5doi_thong" : text = "5 đôi thông"; isPositive = true; break;
		case "stt_tl_6doi" : text = "6 đôi"; isPositive = true; break;
		case "stt_tl_den_3bich" : text = "Đền 3 bích"; isPositive = false; break;
		case "stt_tl_dongchat_12" : text = "Đồng chất 12 lá"; isPositive = true; break;
		case "stt_tl_sanh_rong" : text = "Sảnh rồng"; isPositive = true; break;
		case "stt_tl_thang_3bich" : text = "Tới 3 bích"; isPositive = true; break;
		case "stt_tu_quy_2" : text = "Tứ quý 2"; isPositive = true; break;
		case "stt_u_3k" : text = "Ù 3K"; isPositive = true; break;
		case "stt_u_4k" : text = "Ù 4K"; isPositive = true; break;
		case "stt_u_khan" : text = "Ù khan"; isPositive = true; break;
		case "stt_u" : text = "Ù"; isPositive = true; break;
		case "stt_u_tron" : text = "Ù tròn"; isPositive = true; break;
		case "stt_xam_3_samco" : text = "3 Sám cô"; isPositive = true; break;
		case "stt_xam_5doi" : text = "5 đôi"; isPositive = true; break;
		case "stt_xam_dongchat_10" : text = "Đồng chất 10 lá"; isPositive = true; break;
		case "stt_xam_phat_bao1" : text = "Phạt báo 1"; isPositive = false; break;
		case "stt_xam_sanh_10" : text = "Sảnh 10"; isPositive = true; break;
		case "xd_banchan" : text = "Bán sạch mặt chẵn"; isPositive = true; break;
		case "xd_banle" : text = "Bán sạch mặt lẻ"; isPositive = true; break;
		case "xd_batham_le" : text = "Ba đỏ - Lẻ"; isPositive = true; break;
		case "xd_batrang_le" : text = "Ba trắng - Lẻ"; isPositive = true; break;
		case "xd_caican" : text = "Cái cân"; isPositive = true; break;
		case "xd_caiho" : text = "Đợi nhà cái hô"; isPositive = true; break;
		case "xd_choncua" : text = "Chọn cửa đặt"; isPositive = true; break;
		case "xd_chovanmoi" : text = "Chờ ván mới..."; isPositive = true; break;
		case "xd_datcuoc" : text = "Chẵn trái, Lẻ phải, cả làng đặt cược!!!"; isPositive = true; break;
		case "xd_langthuathieu" : text = "Làng thừa thiếu"; isPositive = true; break;
		case "xd_tutudenchan" : text = "Tứ tử đỏ - Chẵn"; isPositive = true; break;
		case "xd_tututrangchan" : text = "Tứ tử trắng - Chẵn"; isPositive = true; break;
		case "xd_xapdoi_chan" : text = "Xấp đôi - Chẵn"; isPositive = true; break;
		}
		return text;
	}
}
