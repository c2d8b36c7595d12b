using UnityEngine;

public class EffectSpriteScript : EffectBaseScript
{
	private static readonly float SCALE = 1.2f;
	private bool native = false;

	public void SetSpriteName (string spriteName)
	{
		string text = GetTextFromSpriteName (spriteName);

		UILabel label = this.gameObject.transform.Find ("Label").GetComponent<UILabel> ();
		label.text = text;

		if (native)
			label.color = Color.yellow;
		else 
			label.color = Color.gray;

		this.transform.localScale = new Vector2 (SCALE, SCALE);
	}
	public void SetText (string text, bool native)
	{
		this.native = native;
		
		UILabel label = this.gameObject.transform.Find ("Label").GetComponent<UILabel> ();
		label.text = text;
		
		if (native)
			label.color = Color.yellow;
		else 
			label.color = Color.gray;

		this.transform.localScale = new Vector2(SCALE,SCALE);
	}

	public Vector2 GetSpriteSize(){
		return GetLabelSize ();
	}
	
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
		string text = string.Empty;
		switch(name)
		{
		case "mb_ansap" : text = "Ăn sập cả làng"; native = true; break;
		case "mb_basanh" : text = "Ba sảnh"; native = true; break;
		case "mb_bathung" : text = "Ba thùng"; native = true; break;
		case "mb_binhlung" : text = "Binh lủng"; native = false; break;
		case "mb_culu" : text = "Cù lũ"; native = true; break;
		case "mb_culuchigiua" : text = "Cửu lục chi giữa"; native = true; break;
		case "mb_doi" : text = "Đôi"; native = true; break;
		case "mb_lucphebon" : text = "Lục phế bôn"; native = true; break;
		case "mb_mauthau" : text = "Mậu thầu"; native = true; break;
		case "mb_rongcuon" : text = "Rồng cuốn"; native = true; break;
		case "mb_samco" : text = "Sám cô"; native = true; break;
		case "mb_samcochicuoi" : text = "Sám cô chi cuối"; native = true; break;
		case "mb_sanh" : text = "Sảnh"; native = true; break;
		case "mb_sanhrong" : text = "Sảnh rồng"; native = true; break;
		case "mb_sapbachi" : text = "Sập ba chi"; native = true; break;
		case "mb_thu" : text = "Thú"; native = true; break;
		case "mb_thung" : text = "Thùng"; native = true; break;
		case "mb_thungphasanh" : text = "Thùng phá sảnh"; native = true; break;
		case "mb_thungphasanhchidau" : text = "Thùng phá sảnh chi đầu"; native = true; break;
		case "mb_thungphasanhchigiua" : text = "Thùng phá sảnh chi giữa"; native = true; break;
		case "mb_tuquy" : text = "Tứ quý"; native = true; break;
		case "mb_tuquychidau" : text = "Tứ quý chi đầu"; native = true; break;
		case "mb_tuquychigiua" : text = "Tứ quý chi giữa"; native = true; break;
		case "stt_2_tuquy" : text = " Hai tứ quý"; native = true; break;
		case "stt_an" : text = "Ăn cây"; native = true; break;
		case "stt_bao_xam_thanh_cong" : text = "Báo Xâm thành công"; native = true; break;
		case "stt_bao_xam_xit" : text = "Báo Xâm thất bại"; native = false; break;
		case "stt_chay" : text = "Cháy"; native = false; break;
		case "stt_den" : text = "Ù đền"; native = false; break;
		case "stt_thang" : text = "Thắng"; native = true; break;
		case "stt_thoi_3_doithong" : text = "Thối 3 đôi thông"; native = false; break;
		case "stt_thoi_4_doithong" : text = "Thối 4 đôi thông"; native = false; break;
		case "stt_thoi_tuquy" : text = "Thối tứ quý"; native = false; break;
		case "stt_thoi2" : text = "Thối 2"; native = false; break;
		case "stt_thua_cong" : text = "Thua cóng"; native = false; break;
		case "stt_thua" : text = "Thua"; native = false; break;
		case "stt_tl_4_samco" : text = "4 Sám cô"; native = true; break;
		case "stt_tl_5doi_thong" : text = "5 đôi thông"; native = true; break;
		case "stt_tl_6doi" : text = "6 đôi"; native = true; break;
		case "stt_tl_den_3bich" : text = "Đền 3 bích"; native = false; break;
		case "stt_tl_dongchat_12" : text = "Đồng chất 12 lá"; native = true; break;
		case "stt_tl_sanh_rong" : text = "Sảnh rồng"; native = true; break;
		case "stt_tl_thang_3bich" : text = "Tới 3 bích"; native = true; break;
		case "stt_tu_quy_2" : text = "Tứ quý 2"; native = true; break;
		case "stt_u_3k" : text = "Ù 3K"; native = true; break;
		case "stt_u_4k" : text = "Ù 4K"; native = true; break;
		case "stt_u_khan" : text = "Ù khan"; native = true; break;
		case "stt_u" : text = "Ù"; native = true; break;
		case "stt_u_tron" : text = "Ù tròn"; native = true; break;
		case "stt_xam_3_samco" : text = "3 Sám cô"; native = true; break;
		case "stt_xam_5doi" : text = "5 đôi"; native = true; break;
		case "stt_xam_dongchat_10" : text = "Đồng chất 10 lá"; native = true; break;
		case "stt_xam_phat_bao1" : text = "Phạt báo 1"; native = false; break;
		case "stt_xam_sanh_10" : text = "Sảnh 10"; native = true; break;
		case "xd_banchan" : text = "Bán sạch mặt chẵn"; native = true; break;
		case "xd_banle" : text = "Bán sạch mặt lẻ"; native = true; break;
		case "xd_batham_le" : text = "Ba đỏ - Lẻ"; native = true; break;
		case "xd_batrang_le" : text = "Ba trắng - Lẻ"; native = true; break;
		case "xd_caican" : text = "Cái cân"; native = true; break;
		case "xd_caiho" : text = "Đợi nhà cái hô"; native = true; break;
		case "xd_choncua" : text = "Chọn cửa đặt"; native = true; break;
		case "xd_chovanmoi" : text = "Chờ ván mới..."; native = true; break;
		case "xd_datcuoc" : text = "Chẵn trái, Lẻ phải, cả làng đặt cược!!!"; native = true; break;
		case "xd_langthuathieu" : text = "Làng thừa thiếu"; native = true; break;
		case "xd_tutudenchan" : text = "Tứ tử đỏ - Chẵn"; native = true; break;
		case "xd_tututrangchan" : text = "Tứ tử trắng - Chẵn"; native = true; break;
		case "xd_xapdoi_chan" : text = "Xấp đôi - Chẵn"; native = true; break;
		}
		return text;
	}
}
