/*
 * Classifies a list of card ids into one of the BINH_ codes 0–8, and maps codes to display names
 * and sprite names. The tests treat id / 4 as a card's group and id % 4 as its suit. checkChi
 * tries the private tests in code order and returns the first one that matches, so each test only
 * has to recognise its own pattern. Most of the tests sort the caller's list in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaubinhChiChecker
{
	// binh code
	public const int BINH_THUNG_PHA_SANH = 0;
	public const int BINH_TU_QUY = 1;
	public const int BINH_CU_LU = 2;
	public const int BINH_THUNG = 3;
	public const int BINH_SANH = 4;
	public const int BINH_SAM_CO = 5;
	public const int BINH_THU = 6;
	public const int BINH_DOI = 7;
	public const int BINH_MAU_THAU = 8;
	/// <summary>
	/// checkChi never returns codes 9 to 23; among the methods here, only getBinhSpriteName uses
	/// them.
	/// </summary>
	public const int BINH_RONG_CUON = 9;
	public const int BINH_SANH_RONG = 10;
	public const int BINH_NAM_DOI_MOT_SAM = 11;
	public const int BINH_LUC_PHE_BON = 12;
	public const int BINH_BA_THUNG = 13;
	public const int BINH_BA_SANH = 14;
	public const int BINH_BINH_LUNG = 15;
	public const int BINH_SAM_CO_CHI_CUOI = 16;
	public const int BINH_CU_LU_CHI_GIUA = 17;
	public const int BINH_TU_QUY_CHI_DAU = 18;
	public const int BINH_TU_QUY_CHI_GIUA = 19;
	public const int BINH_THUNG_PHA_SANH_CHI_DAU = 20;
	public const int BINH_THUNG_PHA_SANH_CHI_GIUA = 21;
	public const int BINH_SAP_BA_CHI = 22;
	public const int BINH_AN_SAP_CA_LANG = 23;

	/// <summary>
	/// The order of tests matters: a two-pair hand also passes isDoi, so isThu must run first. The
	/// caller's list ends up sorted in place on every path except an early isThungPhaSanh match,
	/// which works on a copy. A list matching no test returns BINH_MAU_THAU; this includes four ids
	/// of one group when there are fewer than five cards.
	/// </summary>
	public static int checkChi(List<int> arrCardId)
	{
		if (isThungPhaSanh (arrCardId))
			return BINH_THUNG_PHA_SANH;

		if (isThungPhaSanh2 (arrCardId))
			return BINH_THUNG_PHA_SANH;

		if (isTuQuy (arrCardId))
			return BINH_TU_QUY;

		if (isCuLu (arrCardId))
			return BINH_CU_LU;

		if (isThung (arrCardId))
			return BINH_THUNG;

		if (isSanh (arrCardId))
			return BINH_SANH;
		if (isSanh2 (arrCardId))
			return BINH_SANH;
		
		if (isSamCo (arrCardId))
			return BINH_SAM_CO;

		if (isThu (arrCardId))
			return BINH_THU;

		if (isDoi (arrCardId))
			return BINH_DOI;
		return BINH_MAU_THAU;
	}

	/// <summary>
	/// Works on a copy: moves ids 0–3 up to 52–55 so that group sorts after 48–51, sorts, and
	/// requires each step to be exactly 4, meaning the same suit and the next group. Example: 36,
	/// 40, 44, 48, 0 becomes 36…52 and passes.
	/// </summary>
	private static bool isThungPhaSanh(List<int> arrCardId)
	{
		if (arrCardId.Count < 5)
			return false;

		List<int> arrCardTemp = new List<int>();
		foreach (int cardId in arrCardId)
		{
			int cardIdTemp = cardId;
			if (cardIdTemp < 4)
			{
				cardIdTemp += 52;
			}
			arrCardTemp.Add (cardIdTemp);
		}
		arrCardTemp.Sort();

		bool comparision = true;
		int prevCardId = arrCardTemp[0];
		for(int i = 1; i < arrCardTemp.Count; i++)
		{
			int nextCardId = arrCardTemp[i];
			if (nextCardId - prevCardId != 4)
			{
				comparision = false;
				break;
			}
			prevCardId = nextCardId;
		}
		return comparision;
	}

	/// <summary>
	/// Runs the same test on the raw ids, so 0–3 stay at the low end. Example: 0, 4, 8, 12, 16
	/// passes here but fails in isThungPhaSanh, where 0 becomes 52.
	/// </summary>
	private static bool isThungPhaSanh2(List<int> arrCardId)
	{
		if (arrCardId.Count < 5)
			return false;
	
		arrCardId.Sort();
		
		bool comparision = true;
		int prevCardId = arrCardId[0];
		for(int i = 1; i < arrCardId.Count; i++)
		{
			int nextCardId = arrCardId[i];
			if (nextCardId - prevCardId != 4)
			{
				comparision = false;
				break;
			}
			prevCardId = nextCardId;
		}
		return comparision;
	}

	/// <summary>
	/// After sorting, four ids in one group must fill positions 0–3 or 1–4. Example: 8, 9, 10, 11,
	/// 30 has 8/4 = 11/4 = 2. Only the first five entries are read.
	/// </summary>
	private static bool isTuQuy(List<int> arrCardId)
	{
		if (arrCardId.Count < 5)
			return false;

		arrCardId.Sort();
		int cardId0 = arrCardId[0];
		int cardId3 = arrCardId[3];
		int cardId1 = arrCardId[1];
		int cardId4 = arrCardId[4];
		if (cardId0 / 4 == cardId3 / 4 || cardId1 / 4 == cardId4 / 4)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Accepts a sorted hand shaped three-then-two or two-then-three by group. Example: 4, 5, 6,
	/// 20, 21 has groups 1, 1, 1, 5, 5.
	/// </summary>
	private static bool isCuLu(List<int> arrCardId)
	{
		if (arrCardId.Count < 5)
			return false;
		
		arrCardId.Sort();
		int cardId0 = arrCardId[0];
		int cardId1 = arrCardId[1];
		int cardId2 = arrCardId[2];
		int cardId3 = arrCardId[3];
		int cardId4 = arrCardId[4];
		if (cardId0 / 4 == cardId2 / 4 && cardId3 / 4 == cardId4 / 4)
			return true;
		
		if (cardId2 / 4 == cardId4 / 4 && cardId0 / 4 == cardId1 / 4)
			return true;
		
		return false;
	}

	/// <summary>
	/// Does not depend on order: it compares id % 4 of each pair of neighbours, so every entry must
	/// share one suit.
	/// </summary>
	private static bool isThung(List<int> arrCardId)
	{
		if (arrCardId.Count < 5)
			return false;

		bool comparision = true;
		int prevCardId = arrCardId[0];
		for(int i = 1; i < arrCardId.Count; i++)
		{
			int nextCardId = arrCardId[i];
			if (nextCardId % 4 != prevCardId % 4)
			{
				comparision = false;
				break;
			}
			prevCardId = nextCardId;
		}
		return comparision;
	}

	/// <summary>
	/// Like isThungPhaSanh, but only the group (id / 4) has to rise by 1 at each step, and suits
	/// may differ. isSanh2 repeats the test without moving ids 0–3 up.
	/// </summary>
	private static bool isSanh(List<int> arrCardId)
	{
		if (arrCardId.Count < 5)
			return false;
		
		List<int> arrCardTemp = new List<int>();
		foreach (int cardId in arrCardId)
		{
			int cardIdTemp = cardId;
			if (cardIdTemp < 4)
			{
				cardIdTemp += 52;
			}
			arrCardTemp.Add (cardIdTemp);
		}
		arrCardTemp.Sort();
		
		bool comparision = true;
		int prevCardId = arrCardTemp[0];
		for(int i = 1; i < arrCardTemp.Count; i++)
		{
			int nextCardId = arrCardTemp[i];
			if (nextCardId / 4 != prevCardId / 4 + 1)
			{
				comparision = false;
				break;
			}
			prevCardId = nextCardId;
		}
		return comparision;
	}
	
	private static bool isSanh2(List<int> arrCardId)
	{
		if (arrCardId.Count < 5)
			return false;
		arrCardId.Sort();
		
		bool comparision = true;
		int prevCardId = arrCardId[0];
		for(int i = 1; i < arrCardId.Count; i++)
		{
			int nextCardId = arrCardId[i];
			if (nextCardId / 4 != prevCardId / 4 + 1)
			{
				comparision = false;
				break;
			}
			prevCardId = nextCardId;
		}
		return comparision;
	}

	/// <summary>
	/// With three cards, the list is sorted, so if the first and last share a group, all three do.
	/// With five cards, any three sorted neighbours must share a group. Any other count returns
	/// false.
	/// </summary>
	private static bool isSamCo (List<int> arrCardId)
	{
		arrCardId.Sort();

		if (arrCardId.Count == 3)
		{
			int cardId0 = arrCardId[0];
			int cardId2 = arrCardId[2];
			
			if (cardId0 / 4 == cardId2 / 4 )
				return true;
			
		}
		else if (arrCardId.Count == 5)
		{
			int cardId0 = arrCardId[0];
			int cardId1 = arrCardId[1];
			int cardId2 = arrCardId[2];
			int cardId3 = arrCardId[3];
			int cardId4 = arrCardId[4];
			
			if (cardId0 / 4 == cardId2 / 4 )
				return true;
			
			if (cardId2 / 4 == cardId4 / 4 )
				return true;
			
			if (cardId1 / 4 == cardId3 / 4 )
				return true;
		}
		
		
		return false;
	}

	/// <summary>
	/// Counts matching neighbour pairs after sorting. Matches before the first break that follows a
	/// match go to totalDoi, and later matches go to total3La. Example: for 4, 5, 12, 13, 30, the
	/// pair 4/5 gives totalDoi 1, the break at 5/12 sets next3La, and 12/13 gives total3La 1, so
	/// the result is true. A triple gives totalDoi 2 and fails.
	/// </summary>
	private static bool isThu (List<int> arrCardId)
	{
		int totalDoi = 0;
		int total3La = 0;

		arrCardId.Sort();
		bool next3La = false;
		for (int i = 0; i < arrCardId.Count - 1; i++)
		{
			int a = arrCardId[i];
			int b = arrCardId[i + 1];
			if (a / 4 == b / 4)
			{
				if (!next3La)
				{
					totalDoi++;
				}
				else
				{
					total3La++;
				}
			}
			else
			{
				if (totalDoi > 0)
				{
					next3La = true;
				}
			}
		}

		if (totalDoi == 1 && total3La == 1)
			return true;
		return false;
	}
	
	/// <summary>
	/// Uses the same counting as isThu but only needs totalDoi == 1. A pair that is not at the
	/// start still counts, because next3La stays false until the first match.
	/// </summary>
	private static bool isDoi (List<int> arrCardId)
	{
		int totalDoi = 0;
		int total3La = 0;
		
		arrCardId.Sort();
		bool next3La = false;
		for (int i = 0; i < arrCardId.Count - 1; i++)
		{
			int a = arrCardId[i];
			int b = arrCardId[i + 1];
			if (a / 4 == b / 4)
			{
				if (!next3La)
				{
					totalDoi++;
				}
				else
				{
					total3La++;
				}
			}
			else
			{
				if (totalDoi > 0)
				{
					next3La = true;
				}
			}
		}
		
		if (totalDoi == 1)
			return true;
		return false;
	}
	
	/// <summary>
	/// Only codes 0–8 have names; any other code returns an empty string.
	/// </summary>
	public static string getBinhName (int binhState)
	{
		switch (binhState)
		{
			case BINH_CU_LU: return "Cù lũ";
			case BINH_DOI: return "Đôi";
			case BINH_MAU_THAU: return "Mậu thầu";
			case BINH_SAM_CO: return "Sám cô";
			case BINH_SANH: return "Sảnh";
			case BINH_THU: return "Thú";
			case BINH_THUNG: return "Thùng";
			case BINH_THUNG_PHA_SANH: return "Thùng phá sảnh";
			case BINH_TU_QUY: return "Tứ quý";
		}
		return string.Empty;
	}

	/// <summary>
	/// Every code from 0 to 23 has a sprite name; any other value returns an empty string.
	/// </summary>
	public static string getBinhSpriteName(int binhState)
	{
		switch (binhState)
		{
		case BINH_NAM_DOI_MOT_SAM: return "mb_namdoimotsam";
		case BINH_BA_SANH: return "mb_basanh";
		case BINH_BA_THUNG: return "mb_bathung";
		case BINH_CU_LU: return "mb_culu";
		case BINH_CU_LU_CHI_GIUA: return "mb_culuchigiua";
		case BINH_DOI: return "mb_doi";
		case BINH_LUC_PHE_BON: return "mb_lucphebon";
		case BINH_MAU_THAU: return "mb_mauthau";
		case BINH_RONG_CUON: return "mb_rongcuon";
		case BINH_SAM_CO: return "mb_samco";
		case BINH_SAM_CO_CHI_CUOI: return "mb_samcochicuoi";
		case BINH_SANH: return "mb_sanh";
		case BINH_SANH_RONG: return "mb_sanhrong";
		case BINH_SAP_BA_CHI: return "mb_sapbachi";
		case BINH_AN_SAP_CA_LANG: return "mb_ansap";
		case BINH_THU: return "mb_thu";
		case BINH_THUNG: return "mb_thung";
		case BINH_THUNG_PHA_SANH: return "mb_thungphasanh";
		case BINH_THUNG_PHA_SANH_CHI_DAU: return "mb_thungphasanhchidau";
		case BINH_THUNG_PHA_SANH_CHI_GIUA: return "mb_thungphasanhchigiua";
		case BINH_TU_QUY: return "mb_tuquy";
		case BINH_TU_QUY_CHI_DAU: return "mb_tuquychidau";
		case BINH_TU_QUY_CHI_GIUA: return "mb_tuquychigiua";
			
			
		case BINH_BINH_LUNG: return "mb_binhlung";
		}
		return string.Empty;
	}

}
