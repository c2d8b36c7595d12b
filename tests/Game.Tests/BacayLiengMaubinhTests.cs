// Ba cay, Lieng and Mau binh: the client's own rules (Mau binh chi checks, Lieng point titles) and one round of each
// game with bots, through the program as joined; the Mau binh card scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class BacayLiengMaubinhTests
{
	// Render ids: rank * 4 + suit, A = 0 ... K = 12.
	static int C(int rank, int suit) { return rank * 4 + suit; }

	/// <summary>
	/// Cases of five cards, and of three for chi 3. Four 7s (24-27) with a 2 make tứ quý; three
	/// kings (48-50) with two 3s (8, 9) make cù lũ.
	/// </summary>
	[Theory]
	[InlineData(MaubinhChiChecker.BINH_THUNG_PHA_SANH, new[] { 36, 40, 44, 48, 0 })]   // 10-J-Q-K-A of spades (A high)
	[InlineData(MaubinhChiChecker.BINH_THUNG_PHA_SANH, new[] { 0, 4, 8, 12, 16 })]     // A-2-3-4-5 of spades (A low)
	[InlineData(MaubinhChiChecker.BINH_TU_QUY, new[] { 24, 25, 26, 27, 4 })]
	[InlineData(MaubinhChiChecker.BINH_CU_LU, new[] { 48, 49, 50, 8, 9 })]
	[InlineData(MaubinhChiChecker.BINH_THUNG, new[] { 0, 8, 20, 32, 44 })]
	[InlineData(MaubinhChiChecker.BINH_THUNG, new[] { 48, 0, 4, 8, 12 })]              // K-A-2-3-4 does not wrap
	[InlineData(MaubinhChiChecker.BINH_SANH, new[] { 36, 41, 46, 51, 1 })]             // 10-J-Q-K-A mixed (A high)
	[InlineData(MaubinhChiChecker.BINH_SANH, new[] { 0, 5, 10, 15, 16 })]              // A-2-3-4-5 mixed (A low)
	[InlineData(MaubinhChiChecker.BINH_SAM_CO, new[] { 32, 33, 34, 12, 41 })]
	[InlineData(MaubinhChiChecker.BINH_SAM_CO, new[] { 32, 33, 34 })]                  // chi 3
	[InlineData(MaubinhChiChecker.BINH_THU, new[] { 8, 9, 20, 21, 44 })]
	[InlineData(MaubinhChiChecker.BINH_DOI, new[] { 8, 9, 20, 33, 44 })]
	[InlineData(MaubinhChiChecker.BINH_DOI, new[] { 8, 9, 44 })]
	[InlineData(MaubinhChiChecker.BINH_MAU_THAU, new[] { 0, 9, 22, 35, 46 })]
	[InlineData(MaubinhChiChecker.BINH_MAU_THAU, new[] { 0, 9, 22 })]
	public void MaubinhChiChecks(int kind, int[] cards)
	{
		Assert.Equal(kind, MaubinhChiChecker.checkChi(cards.ToList()));
	}

	/// <summary>
	/// -1 is a folded hand, 1000, 2000 and 3000 are the three named hands, and any other value is a
	/// plain point count.
	/// </summary>
	[Theory]
	[InlineData(-1, "Úp bỏ")]
	[InlineData(1000, "Ảnh")]
	[InlineData(2000, "Liêng")]
	[InlineData(3000, "Sáp")]
	[InlineData(7, "7 điểm")]
	public void LiengPointTitles(int point, string title)
	{
		// GetLiengPointTitle is a private instance method, so it is reached through reflection on
		// a new component.
		MethodInfo m = typeof(GameLieng).GetMethod("GetLiengPointTitle", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Equal(title, m.Invoke(new GameObject("UI Root").AddComponent<GameLieng>(), new object[] { point }));
	}

	[Fact]
	public void BacayBetFlipAndResult()
	{
		// another player already hosts table 1; it has no connection here, so the server turns its cards up
		GameServer.Table t;
		// The host seat is written straight into server state, at the first free position, already
		// ready.
		lock (Play.Server.Sync)
		{
			t = Game4.FreeTable(Game4.BacayButton);
			GameServer.Account host = Play.Server.State.NewAccount("bh" + Guid.NewGuid().ToString("N").Substring(0, 8), "123456");
			host.Balance = 300000;
			t.Seats.Add(new GameServer.Seat { Account = host, Position = t.Game.Positions(t.GameCode).First(p => t.SeatAt(p) == null), Ready = true });
			t.Host = host.Username;
		}
		string me = Game4.Sit(Game4.BacayButton, false, t);
		Assert.True(Game4.ClickAction("Đặt cược"));
		Game4.Slide(1);
		// Service 70 from me is the bet.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 70 && r.Username == me, 5000));
		Assert.True(Game4.ClickAction("Sẵn sàng"));
		Assert.True(Play.Until(() => Game4.Action("Bỏ sẵn sàng") != null), "ready");
		// Taken before the round, to show that the result changed it.
		string before = Play.Label("Avatar6h/Label Koin");
		lock (Play.Server.Sync)
		{
			// the host starts the round
			foreach (GameServer.Seat x in t.Seats) x.InRound = true;
			t.Playing = true;
			t.Game.Start(t);
		}
		// ClickAction is false until the button exists, so this waits for the deal.
		Assert.True(Play.Until(() => Game4.ClickAction("Lật tất")), "my three cards dealt face down");
		// Service 200 from me is the flip.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 200 && r.Username == me, 5000));
		Assert.True(Play.Until(() => Game4.Action("Ván mới") != null, 20), "the result");
		// The result puts the points after my name.
		Assert.EndsWith(" điểm", Play.Label("Avatar6h/Label Name"));
		// The label moves only by a win or loss of exactly 10000; any other change must leave
		// 300000 showing. A loss of 10000 shows 290000, formatted.
		Assert.Equal(BemUtil.FormatCurrencyAndRoundUp(300000 + (Math.Abs(Delta(me)) == 10000 ? Delta(me) : 0)), Play.Label("Avatar6h/Label Koin"));
		Assert.NotEqual(before, Play.Label("Avatar6h/Label Koin"));
	}

	[Fact]
	public void BacayResumeAfterReconnect()
	{
		string me = Game4.Sit(Game4.BacayButton);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		Assert.True(Play.Until(() => Game4.Action("Lật tất") != null && Cards().Count == 3), "dealt face down");
		UICamera.Notify(Cards()[0].gameObject, "OnClick", null);   // turn one card up
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 200 && r.Username == me, 5000));
		Game4.LogInAgain(me);
		// one card up, two still down, "Lật tất" for the rest
		Assert.True(Play.Until(() => Cards().Count == 3 && Cards().Count(c => c.cardId >= 0) == 1 && Game4.Action("Lật tất") != null, 10), "the cards resumed");
	}

	/// <summary>
	/// My hand's cards: the CardScripts directly under the CardDragDropScript. Empty before the
	/// hand exists.
	/// </summary>
	static List<CardScript> Cards()
	{
		CardDragDropScript hand = Game4.Find<CardDragDropScript>();
		return hand == null ? new List<CardScript>() : Game4.All().SelectMany(g => g.GetComponents<CardScript>()).Where(c => c.transform.parent == hand.transform).ToList();
	}

	// What the account won or lost, by its balance.
	static long Delta(string user)
	{
		// Measured from a starting balance of 300000.
		lock (Play.Server.Sync) return Play.Server.State.Find(user).Balance - 300000;
	}

	[Fact]
	public void LiengRaiseFollowAndResult()
	{
		string me = Game4.Sit(Game4.LiengButton);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		// Raise once, with the slider at 0, which gives the 1000 the service-76 check below wants.
		// Then follow every turn until the result.
		bool raised = false;
		Assert.True(Play.Until(() =>
		{
			if (Game4.Action("Ván mới") != null) return true;
			if (!raised && Game4.ClickAction("Tố")) { raised = true; Game4.Slide(0); }
			else if (raised) Game4.ClickAction("Theo");
			return false;
		}, 30), "the result");
		// A short wait is enough, since the raise was sent long before the round ended.
		Assert.NotNull(Play.Server.WaitFor(r => r.Service == 76 && r.Username == me && ((bem.proto.CommonInt)r.Body).value == 1000, 100));
		string title = Play.Label("Avatar6h/Label Name");
		Assert.True(title.EndsWith(" điểm") || title == "Ảnh" || title == "Liêng" || title == "Sáp", title);
		Assert.Equal(BemUtil.FormatCurrencyAndRoundUp(300000 + Delta(me)), Play.Label("Avatar6h/Label Koin"));
		// The test expects my balance to have moved.
		Assert.NotEqual(0, Delta(me));
	}

	[Fact]
	public void LiengResumeAfterReconnect()
	{
		string me = Game4.Sit(Game4.LiengButton);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		// Dealt once my hand holds three cards.
		Assert.True(Play.Until(() => Game4.Find<CardDragDropScript>() != null && Game4.Find<CardDragDropScript>().transform.childCount == 3), "dealt");
		Game4.LogInAgain(me);
		// my three cards face up; my turn to bet (bots have followed while I was away)
		Assert.True(Play.Until(() =>
		{
			CardDragDropScript hand = Game4.Find<CardDragDropScript>();
			List<int> shown = hand == null ? new List<int>() : Game4.All().SelectMany(g => g.GetComponents<CardScript>()).Where(c => c.transform.parent == hand.transform).Select(c => c.cardId).ToList();
			lock (Play.Server.Sync)
			{
				GameServer.LiengRound r = Play.Server.TableOf(Play.Server.SessionOf(me)).Round as GameServer.LiengRound;
				// Sorted, so only which cards match counts, not their order. When it is my turn,
				// the raise button must be back.
				return r != null && shown.OrderBy(x => x).SequenceEqual(r.Hands[me].OrderBy(x => x)) && (r.Turn != me || Game4.Action("Tố") != null);
			}
		}, 10), "the hand and turn resumed");
	}

	[Fact]
	public void MaubinhArrangeCompareAndResult()
	{
		string me = Game4.Sit(Game4.MaubinhButton);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		Assert.True(Play.Until(() => Game4.Action("Xếp xong") != null && ChiNames().Count == 3), "13 cards and the chi names");
		CardMaubinh6h hand = Game4.Find<CardMaubinh6h>();
		List<int> cards = hand.GetListCardIdBinh();
		// the names shown are the client's own chi checks: chi 1 is the last five cards, chi 3 the first three
		Assert.Equal(Names(cards), ChiNames());
		// drag the first card (chi 3) onto the last (chi 1): they swap, and the names follow
		List<GameObject> shown = Game4.All().Where(g => g.GetComponents<CardScript>().Length > 0 && g.transform.parent == hand.transform).ToList();
		GameObject from = shown.First(g => g.GetComponent<CardScript>().cardId == cards[12]), to = shown.First(g => g.GetComponent<CardScript>().cardId == cards[0]);
		// Wait until the deal's tweens stop and all 13 cards have their own place, so the drag
		// spans final positions.
		Assert.True(Play.Until(() => shown.Select(g => g.transform.localPosition).Distinct().Count() == 13 && shown.All(g => !g.GetComponent<TweenPosition>().enabled)), "the deal's moves done");
		// Converts local units to screen pixels for a 640-high layout: on a 1280-high screen, a
		// 100-unit gap is a 200-pixel drag.
		Vector3 d = (to.transform.localPosition - from.transform.localPosition) * (Screen.height / 640f);
		// Press, drag, release, in the order a touch sends them.
		UICamera.Notify(from, "OnPress", true);
		UICamera.Notify(from, "OnDrag", new Vector2(d.x, d.y));
		UICamera.Notify(from, "OnPress", false);
		List<int> swapped = hand.GetListCardIdBinh();
		Assert.Equal(cards[12], swapped[0]);
		Assert.Equal(cards[0], swapped[12]);
		Assert.Equal(Names(swapped), ChiNames());
		bool special;
		// Read under the lock. Whether any dealt hand is special decides whether "Xếp xong" is
		// tapped.
		lock (Play.Server.Sync)
		{
			GameServer.MaubinhRound round = (GameServer.MaubinhRound)Play.Server.TableOf(Play.Server.SessionOf(me)).Round;
			special = round.Order.Any(u => GameServer.Maubinh.Special(round.Dealt[u]) >= 0);
		}
		if (!special)   // a 13-card special hand wins at once (97); else the arrangement is sent and the chi compared (99)
		{
			Assert.True(Game4.ClickAction("Xếp xong"));
			Assert.True(Play.Until(() => Game4.Action("Xếp lại") != null), "done, waiting for the others");
		}
		Assert.True(Play.Until(() => Game4.Action("Ván mới") != null, 30), "chi compared and the result");
		Assert.Equal(BemUtil.FormatCurrencyAndRoundUp(300000 + Delta(me)), Play.Label("Avatar6h/Label Koin"));
	}

	// SceneCards (opened with the host's "load"): the deck at 12h, 3h and 9h; its button turns up chi 1 of each.
	[Fact]
	public void SceneCardsShowsTheDeck()
	{
		Play.StartGame();
		Commands.Run("load SceneCards");
		// Cards laid under PanelMbDeck: three hands of 13, so 39 in all.
		Func<IEnumerable<UISprite>> deck = () => Game4.All().Where(g => g.GetComponents<CardScript>().Length > 0 && g.transform.parent.name == "PanelMbDeck").Select(g => g.GetComponent<UISprite>());
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneCards" && deck().Count() == 39), "the deck");
		Commands.Call("CardsScene.ButtonConnect");
		// Chi 1 is 5 cards at each of three seats, so 15 cards turn up.
		Assert.True(Play.Until(() => deck().Count(c => c.spriteName != "card_back") == 15), "chi 1 turned up at 12h, 3h and 9h");
	}

	// The names of chi 1, 2, 3 of an arrangement (chi 1 first) as the client's own checks give them.
	static List<string> Names(List<int> cards)
	{
		// Slices 0-4, 5-9 and the last three, 10-12, so 13 cards are needed.
		return new[] { 0, 1, 2 }.Select(i => MaubinhChiChecker.getBinhName(MaubinhChiChecker.checkChi(cards.Skip(i * 5).Take(i == 2 ? 3 : 5).ToList()))).ToList();
	}

	// The chi names on show by the 6h cards, chi 1 first.
	static List<string> ChiNames()
	{
		// Labels whose grandparent is PanelCard6h, ordered by their parent's y, lowest first.
		return Game4.All().Where(g => g.name == "Label" && g.transform.parent.parent != null && g.transform.parent.parent.name == "PanelCard6h")
			.OrderBy(g => g.transform.parent.localPosition.y).Select(g => g.GetComponent<UILabel>().text).ToList();
	}

	[Fact]
	public void MaubinhChiSpriteNames()
	{
		Assert.Equal("mb_namdoimotsam", MaubinhChiChecker.getBinhSpriteName(MaubinhChiChecker.BINH_NAM_DOI_MOT_SAM));
		// A-2-3-4-5 of spades gives the straight-flush sprite.
		Assert.Equal("mb_thungphasanh", MaubinhChiChecker.getBinhSpriteName(MaubinhChiChecker.checkChi(new List<int> { 0, 4, 8, 12, 16 })));
		Assert.Equal("Cù lũ", MaubinhChiChecker.getBinhName(MaubinhChiChecker.BINH_CU_LU));
	}
}
