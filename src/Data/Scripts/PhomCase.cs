/*
 * Scores one way of grouping a hand into sets. Loose cards already inside a set are dropped, each
 * set then absorbs matching loose cards, and point is the sum of the ranks left over. Both lists
 * passed in are changed in place.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PhomCase
{
	public int point;
	public List<List<int>> arrPhom;
	public List<int> arrCardId;
	
	/// <summary>
	/// Card ids run 0 to 51 with rank id/4, so ids 4 apart share id%4 and sit one rank apart.
	/// </summary>
	public PhomCase(List<List<int>> aArrPhom, List<int> aArrCardId)
	{
		arrPhom = aArrPhom;
		arrCardId = aArrCardId;
		
		
		//remove card in phom ---> roi check
		for (int i = arrCardId.Count - 1; i >= 0; i--)
		{
			int cardId = arrCardId[i];
			
			// Walking backwards lets RemoveAt drop items without skipping the next one.
			if (IsListPhomContainsCardId(arrPhom, cardId))
			{
				arrCardId.RemoveAt(i);
			}
		}
		
		foreach (List<int> phom in arrPhom)
        {
			
			// Sorting puts the lowest id first and the highest last, which the checks below rely
			// on. Every set must be non-empty for phom[0] to exist.
			phom.Sort();
            int first = phom[0]; //0-51
            int last = phom[phom.Count - 1];
            // Equal ranks at both ends mean a same-rank set; for example, ids 8 and 11 both have
            // rank 2. Any loose card of that rank is moved into it.
            if (first/4 == last/4)
                {
                    int jumTemp = first/4;//value A = 0
                    for (int i = arrCardId.Count - 1; i >= 0; i--)
                    {
                        int cardId = arrCardId[i];
                        int cardValue = cardId / 4;
                        if (cardValue == jumTemp)
                        {
                            arrCardId.RemoveAt(i);
                            phom.Add(cardId);
                        }
                    }
                }
                else
                {
                    // Otherwise the set is treated as a run: the ids 4 and 8 below the lowest card
                    // are one and two ranks down with the same id%4. Example: run 20, 24, 28 with
                    // loose cards 16 and 12 gains both.
                    if (arrCardId.Contains(first - 4) && arrCardId.Contains(first - 8))
                    {
                        phom.Add(first - 4);
                        phom.Add(first - 8);
                        arrCardId.Remove(first - 4);
                        arrCardId.Remove(first - 8);
                    }
                    else if (arrCardId.Contains(first - 4))
                    {
                        phom.Add(first - 4);
                        arrCardId.Remove(first - 4);
                    }

                    // Same extension upward from the highest card; the set is not re-sorted after
                    // these additions.
                    if (arrCardId.Contains(last + 4) && arrCardId.Contains(last + 8))
                    {
                        phom.Add(last + 4);
                        phom.Add(last + 8);
                        arrCardId.Remove(last + 4);
                        arrCardId.Remove(last + 8);
                    }
                    else if (arrCardId.Contains(last + 4))
                    {
                        phom.Add(last + 4);
                        arrCardId.Remove(last + 4);
                    }
                }
        }
		
		
		// Each leftover card scores its rank plus one, so ids 0 and 9 give 1 + 3 = 4.
		point = 0;
		foreach (int item in arrCardId)
        {
            point += item/4+1;
        }
	}
	
	/// <summary>
	/// Returns false for a null or empty list of sets; otherwise it returns true as soon as any set
	/// contains the id.
	/// </summary>
	public bool IsListPhomContainsCardId(List<List<int>> aArrPhom, int cardId)
	{
		if (aArrPhom == null || aArrPhom.Count == 0)
		{
			return false;
		}
		
		foreach (List<int> item in aArrPhom)
		{
			if (item.Contains(cardId))
			{
				return true;
			}
		}
		
		return false;
	}
}
