// Stand-in for the game server: the Bau cua rounds (the bowl rounds of Xocdia.cs with three dice).
//
// HOW A ROUND IS DECIDED
// Three dice, each face 1..6 at even chance: 1 huou (deer), 2 bau (gourd), 3 ga (rooster), 4 ca (fish),
// 5 cua (crab), 6 tom (shrimp). The point sent is d1*100 + d2*10 + d3. Doors 0..5 are the faces 1..6.
// A bet on a face that shows n times wins n times the bet (and the bet back); a face that does not show loses.
// Everything else (timing, cancel, double, retry, banker) is as in Xocdia.cs.
using System.Collections.Generic;
using bem.proto;

namespace GameServer
{
	public class Baucua : BowlGame
	{
		public override string[] Codes { get { return new[] { "baucua", "vipbaucua" }; } }

		// Units paid per unit bet on each door (-1 loses) for a point d1*100+d2*10+d3.
		public static long[] Pays(int point)
		{
			long[] pays = new long[6];
			for (int d = 0; d < 6; d++) pays[d] = -1;
			foreach (int die in new[] { point / 100, point / 10 % 10, point % 10 }) pays[die - 1] = pays[die - 1] < 0 ? 1 : pays[die - 1] + 1;
			return pays;
		}

		public override int Roll(out long[] pays)
		{
			int point = Server.NextRandom(1, 7) * 100 + Server.NextRandom(1, 7) * 10 + Server.NextRandom(1, 7);
			pays = Pays(point);
			return point;
		}

		// 209: int [point ...], oldest first (the last 20).
		public override void AddHistory(BowlTable b, int point)
		{
			b.History.Add(point);
			if (b.History.Count > 20) b.History.RemoveAt(0);
		}

		public override CommonVectorValue HistoryMessage(BowlTable b)
		{
			return new CommonVectorValue { lstIntValue = new List<long>(b.History) };
		}
	}
}
