/*
 * Builds a set of hidden cell objects from the CellGambTable resource under one parent, plus two
 * extra cells exposed as first and last. Reset hides the pooled cells again. Init must run before
 * Reset has anything to hide, and each Init call adds cells rather than replacing them.
 */
using UnityEngine;
using System.Collections.Generic;
using bem.proto;

public class TableCellPool
{
        private List<GameObject> mLstGoCell;
	private List<int> lstIndexShowing = new List<int> ();
	public GameObject mGoCellFirst;
	public GameObject mGoCellLast;
	public TableCellPool(){
		mLstGoCell = new List<GameObject>();
	}
	
	/// <summary>
	/// Loads the prefab for each cell, parents the instance under root, zeroes its position, wires
	/// the shared click callback and deactivates it. For numCell 3 this creates five objects in
	/// all: three pooled plus first and last.
	/// </summary>
	public void Init (GameObject root , int numCell ,ButtonBaseCallback callback)
	{
		for (int i = 0; i < numCell; i++) {
			
			Object prafab  = Resources.Load ("CellGambTable", typeof(Object));
			GameObject temp = null;
			temp = NGUITools.AddChild (root, (GameObject)prafab);
			CellGambTable script = temp.GetComponent<CellGambTable> ();
			
			script.SetPostion(new Vector2(0f,0f));

			ButtonBaseScript buttonbase = temp.GetComponent<ButtonBaseScript> ();
			buttonbase.callback = callback;
			
			temp.SetActive (false);
			mLstGoCell.Add (temp);
		}
		
		// The first and last cells are built the same way but kept out of the pooled list, so
		// Reset never hides them.
		Object prafab1  = Resources.Load ("CellGambTable", typeof(Object));
		mGoCellFirst = NGUITools.AddChild (root, (GameObject)prafab1);
		CellGambTable script1 = mGoCellFirst.GetComponent<CellGambTable> ();
		
		script1.SetPostion(new Vector2(0f,0f));
		ButtonBaseScript buttonbase1 = mGoCellFirst.GetComponent<ButtonBaseScript> ();
		buttonbase1.callback = callback;
		
		mGoCellFirst.SetActive (false);
		    
		
		Object prafab2  = Resources.Load ("CellGambTable", typeof(Object));
		mGoCellLast = NGUITools.AddChild (root, (GameObject)prafab2);
		CellGambTable script2 = mGoCellLast.GetComponent<CellGambTable> ();
		
		script2.SetPostion(new Vector2(0f,0f));
		ButtonBaseScript buttonbase2 = mGoCellLast.GetComponent<ButtonBaseScript> ();
		buttonbase2.callback = callback;
		mGoCellLast.SetActive (false);
	}

	
	
		/// <summary>
		/// Clears the shown-index list and deactivates every active pooled cell; mGoCellFirst and
		/// mGoCellLast are left as they are.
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
