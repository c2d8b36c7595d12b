/*
 * Keeps a pool of hidden poker cell objects and lends them out by row index. ShowCell activates a
 * free cell and records its index, HideCell finds the active cell with that index and deactivates
 * it, and Reset hides them all. The index list and each cell's mRowIndex must stay in step,
 * because HideCell checks the list first and then searches by mRowIndex. Init must be called
 * first; with no pooled cells, ShowCell and HideCell do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using bem.proto;

public class TablePokerCellPool
{
	private List<GameObject> mLstGoCell;
	private List<int> lstIndexShowing = new List<int> ();
	public GameObject mGoCellFirst;
	public GameObject mGoCellLast;
	public TablePokerCellPool(){
		mLstGoCell = new List<GameObject>();
	}
	
	/// <summary>
	/// Builds numCell pooled cells from the CellGambPokerTable resource plus separate first and
	/// last cells. Each is placed under root at position zero, wired to the callback and left
	/// inactive.
	/// </summary>
	public void Init (GameObject root , int numCell ,ButtonBaseCallback callback)
	{
		for (int i = 0; i < numCell; i++) {
			
			Object prafab  = Resources.Load ("CellGambPokerTable", typeof(Object));
			GameObject temp = null;
			temp = NGUITools.AddChild (root, (GameObject)prafab);
			CellGambPokerTable script = temp.GetComponent<CellGambPokerTable> ();
			
			script.SetPostion(new Vector2(0f,0f));
			
			ButtonBaseScript buttonbase = temp.GetComponent<ButtonBaseScript> ();
			buttonbase.callback = callback;
			
			temp.SetActive (false);
			mLstGoCell.Add (temp);
		}
		
		Object prafab1  = Resources.Load ("CellGambPokerTable", typeof(Object));
		mGoCellFirst = NGUITools.AddChild (root, (GameObject)prafab1);
		CellGambPokerTable script1 = mGoCellFirst.GetComponent<CellGambPokerTable> ();
		
		script1.SetPostion(new Vector2(0f,0f));
		ButtonBaseScript buttonbase1 = mGoCellFirst.GetComponent<ButtonBaseScript> ();
		buttonbase1.callback = callback;
		
		mGoCellFirst.SetActive (false);
		
		
		Object prafab2  = Resources.Load ("CellGambPokerTable", typeof(Object));
		mGoCellLast = NGUITools.AddChild (root, (GameObject)prafab2);
		CellGambPokerTable script2 = mGoCellLast.GetComponent<CellGambPokerTable> ();
		
		script2.SetPostion(new Vector2(0f,0f));
		ButtonBaseScript buttonbase2 = mGoCellLast.GetComponent<ButtonBaseScript> ();
		buttonbase2.callback = callback;
		mGoCellLast.SetActive (false);
	}

	
	/// <summary>
	/// Returns at once when the index is not showing. Otherwise it deactivates the first active
	/// cell whose mRowIndex matches and drops the index from the list.
	/// </summary>
	public void HideCell (int index)
	{
		if (!lstIndexShowing.Contains (index)) {
			return;
		}
		for (int i = 0; i < mLstGoCell.Count; i++) {
			GameObject temp = mLstGoCell[i];
			if (temp.activeSelf) {
				CellGambPokerTable item = temp.GetComponent<CellGambPokerTable> ();
				if (item.mRowIndex == index) {
					temp.SetActive (false);
					lstIndexShowing.Remove (index);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Does nothing if the index is already showing, so a row is never bound twice. Takes the first
	/// inactive pooled cell; when all cells are active, nothing happens and the index is not
	/// recorded. Example: with a pool of 2 and rows 0 and 1 showing, ShowCell(2) changes nothing.
	/// </summary>
	public void ShowCell (int index, GambTable tableInfo, float xCell, float yCell)
	{
		if (lstIndexShowing.Contains (index)) {
			return;
		}
		for (int i = 0; i < mLstGoCell.Count; i++) {
			GameObject item = mLstGoCell [i];
			if (!item.activeSelf) {
				lstIndexShowing.Add (index);
				item.SetActive (true);
				CellGambPokerTable cell = item.GetComponent<CellGambPokerTable> ();
				cell.SetTableInfo (tableInfo);
				
				cell.SetPostion (new Vector2 (xCell, yCell));
				
				
				
				
				// Stored so that HideCell can later find this cell by its row index.
				cell.mRowIndex = index;
				break;
			}
		}
	}
	
		
		/// <summary>
		/// Clears the index list and deactivates every active pooled cell; the first and last cells
		/// are untouched.
		/// </summary>
		public void Reset(){
			lstIndexShowing.Clear ();
			for (int i = 0; i < mLstGoCell.Count; i++) {
				GameObject temp = mLstGoCell[i];
				if(temp.activeSelf){
					temp.SetActive(false);
				}
			}
		}
	
}
