using System.Collections.Generic;
using UnityEngine;

// class dùng để chứa thông tin sắp bài của 1 chi
public class MaubinhChiResult
{
	public string mUsername = string.Empty;
	public int mTypeChi = -1; // chi to / giua / nho
	public long mDiffKoin = -1;
	public List<int> mLstCardId = null;

	public MaubinhChiResult (string username, int typeChi, long diffkoin)
	{
		mTypeChi = typeChi;
		mDiffKoin = diffkoin;
		mUsername = username;
	}
}
