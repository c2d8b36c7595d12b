/*
 * Holds per-seat betting state and finds the best poker hand in a list of card codes, where rank
 * is code / 4 and suit is code % 4. findMaxType sorts a normalized copy of the cards, runs the
 * find helpers on it and returns the first match in descending category order, headed by that
 * category's constant. Several helpers rely on ascending input, and each returns null when its
 * pattern is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PokerData
{
	public int Position = -1;
	public int Cash;
	public int RoundBet;
	public int RaiseTimes;
	public int Bet;
	/// <summary>
	/// Starts at -1, which matches none of the category constants below.
	/// </summary>
	public int CardType;
	public List<int> HighCards;
	public List<int> HandCards;
	public int FoldStatus;
	public static int HIGHT_CARDS;

	public static int STATUS_WAIT = 1, 
		STATUS_PLAYING = 2, 
		STATUS_FOLDED = 3;

	public static int PAIR = 1, 
			TWO_PAIR = 2, 
			THREE_OF_A_KIND = 3, 
			STRAIGHT = 4,
			FLUSH = 5,
			FULL_HOUSE = 6,
			FOUR_OF_A_KIND  = 7,
			FLUSH_STRAIGHT = 8, //Thùng phá sảnh
			ROYAL_FLUSH = 9; //Thùng phá sảnh lớn

		
		public PokerData(){
		Position = -1;
		Cash = 0;
		RoundBet = 0;
		RaiseTimes = 0;
		Bet = 0;
		FoldStatus = 0;
		CardType = -1;
		HighCards = new List<int>();
		HandCards = new List<int>();
	}

	/// <summary>
	/// Checks every index pair, so three cards of one rank yield three pairs (six entries). With
	/// ascending input, the last pairs listed have the highest ranks.
	/// </summary>
	public static List<int> findPair (List<int> cards)
	{
		List<int> newArr = new List<int> ();
		if (cards.Count < 2)
				return null;
		for (int i = 0; i < cards.Count - 1; i++) {
			for (int j = i + 1; j < cards.Count; j++) {
				if (cards [i] / 4 == cards [j] / 4) {
					newArr.Add (cards [i]);
					newArr.Add (cards [j]);
				}
			}
		}
		if (newArr.Count > 0)
				return newArr;
		return null;
	}

	/// <summary>
	/// Scans windows of three from the top down. In ascending input, equal first and third ranks
	/// mean all three match, so the highest triple wins.
	/// </summary>
	public static List<int> findThreeOfKind (List<int> cards)
	{
		List<int> newArr = new List<int> ();
		
		if (cards.Count < 3)
				return null;
		for (int i = cards.Count - 3; i >= 0; i--) {
			if (cards [i] / 4 == cards [i + 2] / 4) {
				newArr.Add (cards [i]);
				newArr.Add (cards [i + 1]);
				newArr.Add (cards [i + 2]);
				return newArr;
			}
		}
		return null;
	}
	
	public static List<int> findFourOfKind (List<int> cards)
	{
		List<int> newArr = new List<int> ();
		
		if (cards.Count < 4)
				return null;
		for (int i = 0; i < cards.Count - 3; i++) {
			if (cards [i] / 4 == cards [i + 3] / 4) {
				newArr.Add (cards [i]);
				newArr.Add (cards [i + 1]);
				newArr.Add (cards [i + 2]);
				newArr.Add (cards [i + 3]);
				return newArr;
			}
		}
		return null;

	}

	/// <summary>
	/// Buckets cards by suit in input order and picks the fullest bucket, with the first one
	/// winning ties. It returns that bucket only if it holds five or more cards.
	/// </summary>
	public static List<int> findMaxFlush (List<int> cards)
	{
		List<int>[] newArr = new List<int>[4];
		for (int i = 0; i < 4; i++)
				newArr [i] = new List<int> ();
		for (int i = 0; i < cards.Count; i++) {
				int card = cards [i];
				newArr [card % 4].Add (card);
		}
		int max = -1;
		int j = -1;
		for (int i = 0; i < 4; i++) {
				if (max < newArr [i].Count) {
						j = i;
						max = newArr [i].Count;
				}
		}
		if(max >= 0 && newArr [j].Count >=5)
				return newArr [j];
		return null;
	}

	public static List<int> findFullHouse (List<int> cards)
	{
		List<int> pair = findThreeOfKind (cards);
		List<int> newArr = new List<int>(cards);
		if (pair == null)
			return null;
		// Removes one copy of each triple card so the pair search cannot reuse them.
		for (int i = 0; i < pair.Count; i++) {
				for (int j = 0; j < newArr.Count; j++) {
						if (newArr [j] == pair [i]) {
								newArr.RemoveAt (j);
								break;
						}
				}
		}
		List<int> tempPair = findPair (newArr);
		if (tempPair != null) {
				// Takes the last pair found, the highest in ascending input, and places it before
				// the triple.
				pair.Insert (0, tempPair [tempPair.Count - 2]);
				pair.Insert (0, tempPair [tempPair.Count - 1]);
				return pair;
		}
		return null;
	}

	public static List<int> findStraight (List<int> cards)
	{
		int i = 0;
		if (cards == null)
			return null;
		List<int> newArr = new List<int>(cards);
		// Keeps only the first card of each rank, so every five-card window holds distinct ranks;
		// this needs ascending input.
		while (i < newArr.Count - 1) {
				if (newArr [i] / 4 == newArr [i + 1] / 4) {
						newArr.RemoveAt (i + 1);
				} else {
						i++;
				}
		}

		List<int> temp2 = new List<int>(newArr);

		// Rank-13 codes minus 52 drop back to rank 0 and can start a run, e.g. ranks 1,2,3,4,13
		// become 0,1,2,3,4.
		for (i = 0; i < temp2.Count; i++)
				if (temp2 [i] / 4 == 13)
						temp2 [i] = temp2 [i] - 52;
		temp2.Sort ();

		if (newArr.Count >= 5)
		for (i = newArr.Count - 5; i >= 0; i--) {
				if (newArr [i] / 4 == newArr [i + 4] / 4 - 4) {
						return new List<int>(newArr.GetRange (i, 5));
				} else {
						if (temp2 [i] / 4 == temp2 [i + 4] / 4 - 4) 
						{
								return new List<int>(temp2.GetRange (i, 5));
						}
				}
		}

		return null;
	}

	public static List<int> findFlushStraight (List<int> cards)
	{
		List<int> mFlush = PokerData.findMaxFlush (cards);
		List<int> newArr = PokerData.findStraight (mFlush);
		if (newArr != null) {
			return newArr;
		}
		return null;
	}
	
	public static List<int> findMaxType(List<int> Cards){
		List<int> newArr;
		List<int> cards = new List<int>(Cards);
		// Rank 0 is lifted to rank 13 so it sorts above every other rank; the later % 52 maps it
		// back.
		for (int i = 0; i < cards.Count; i++) {
			if (cards [i] / 4 == 0)
				cards [i] = cards [i] + 52;
		}
		cards.Sort ();
		List<int> mFlush = PokerData.findMaxFlush (cards);
		List<int> mFull = PokerData.findFullHouse (cards);
		List<int> mStraight = PokerData.findStraight (cards);
		// A missing flush passes null, which findStraight returns as null.
		List<int> mFlushStraight = PokerData.findStraight (mFlush);
		List<int> mFourOfKind = PokerData.findFourOfKind (cards);
		List<int> mThreeOfKind = PokerData.findThreeOfKind (cards);
		List<int> mPair = PokerData.findPair (cards);
		
		if(mFlushStraight!=null)
		{
			newArr = new List<int>(mFlushStraight);
			// Only a run topped by rank 13 counts as ROYAL_FLUSH; a run through the shifted rank 0
			// tops out at rank 4.
			if(newArr[4] / 4 == 13)
			newArr.Insert(0,ROYAL_FLUSH);
			else newArr.Insert(0,FLUSH_STRAIGHT);
			
			List<int> retArr = new List<int>();
			for( int i=0;i<newArr.Count;i++)
				retArr.Add(newArr[i]%52);
			
			return retArr;
		}
		
		if(mFourOfKind != null)
		{
			newArr = new List<int>(mFourOfKind);
			// The highest card outside the four becomes the single kicker.
			for (int i = (cards.Count - 1); i >= 0; i--)
			{
				if (!mFourOfKind.Contains(cards[i]))
				{
					newArr.Insert(0,cards[i]);
					break;
				}
			}		
			newArr.Insert(0,FOUR_OF_A_KIND);
			
			List<int> retArr = new List<int>();
			for( int i=0;i<newArr.Count;i++)
				retArr.Add(newArr[i]%52);
			
			return retArr;
			
		}
		
		if(mFull!=null)
		{
			newArr = new List<int>(mFull);
			newArr.Insert(0,FULL_HOUSE);
			
			List<int> retArr = new List<int>();
			for( int i=0;i<newArr.Count;i++)
				retArr.Add(newArr[i]%52);
			
			return retArr;
		}
		
		if(mFlush!=null)
		{
			newArr = new List<int>();
			// Keeps the five highest cards of the flush suit.
			for (int i = mFlush.Count - 5; i < mFlush.Count; i++)
			newArr.Add(mFlush[i]);
			newArr.Insert(0,FLUSH);
			
			List<int> retArr = new List<int>();
			for( int i=0;i<newArr.Count;i++)
				retArr.Add(newArr[i]%52);
			
			return retArr;
		}
		
		if(mStraight!=null)
		{
			newArr = new List<int>(mStraight);
			newArr.Insert(0,STRAIGHT);
			
			List<int> retArr = new List<int>();
			for( int i=0;i<newArr.Count;i++)
				retArr.Add(newArr[i]%52);
			
			return retArr;
		}
			
		
		if(mThreeOfKind!=null)
		{
			newArr = new List<int>(mThreeOfKind);
			// Inserting at the front while walking down leaves the two highest other cards as
			// kickers in ascending order.
			for (int i = (cards.Count - 1); i >= 0; i--) 
			{
				if (!mThreeOfKind.Contains(cards[i]))
				{
					newArr.Insert(0, cards[i]);
					if (newArr.Count == 5)
						break;
				}
			}
			newArr.Insert(0,THREE_OF_A_KIND);
			
			List<int> retArr = new List<int>();
			for( int i=0;i<newArr.Count;i++)
				retArr.Add(newArr[i]%52);
			
						return retArr;
		}
		
		

		if(mPair != null)
		{
			// No triple exists here, so the last four entries are the two highest pairs, e.g.
			// pairs of ranks 2, 5 and 9 reduce to the 5s and 9s.
			if(mPair.Count > 4)
				mPair = new List<int>(mPair.GetRange(mPair.Count-4,4)); //only 2 pair

			newArr = new List<int>(mPair);
			
			// Adds the highest unpaired cards up to five: three kickers for one pair, one for two
			// pairs.
			for (int i = (cards.Count - 1); i >= 0; i--) 
			{
				if (!mPair.Contains(cards[i]))
				{
					newArr.Insert(0, cards[i]);
					if (newArr.Count == 5)
						break;
				}
			}
			if(mPair.Count == 2)
			{
				newArr.Insert(0,PAIR);
				List<int> retArr = new List<int>();
				for( int i=0;i<newArr.Count;i++)
					retArr.Add(newArr[i]%52);
				
							return retArr;
			}
			else {
				newArr.Insert(0,TWO_PAIR);
				List<int> retArr = new List<int>();
				for( int i=0;i<newArr.Count;i++)
					retArr.Add(newArr[i]%52);
				
							return retArr;
			}
		}
		
			// Takes the top five cards; GetRange throws if fewer than five were passed.
			newArr = new List<int>(cards.GetRange(cards.Count-5,5));
			newArr.Insert(0,HIGHT_CARDS);//highest card
			List<int> ret = new List<int>();
			for( int i=0;i<newArr.Count;i++)
				ret.Add(newArr[i]%52);
			
			return ret;
	}
    
}
