// Phom: the client's own rules (the phom search and the "can eat" rule of CardDragDropScript) and a game with a bot,
// through the program as joined.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class PhomTests
{
	// A hand of the 6h card panel (render ids), the eaten cards marked.
	static CardDragDropScript Hand(int[] cards, params int[] eaten)
	{
		// A camera with UICamera is made once, when none exists, so a hand can be built outside a
		// scene.
		if (UICamera.mainCamera == null)
		{
			GameObject cam = new GameObject("Camera");
			cam.AddComponent<Camera>();
			cam.AddComponent<UICamera>();
		}
		CardDragDropScript hand = new GameObject("PanelCard6h").AddComponent<CardDragDropScript>();
		hand.SetModePhom();
		hand.InitCard(cards.ToList(), false);
		// Eaten cards are marked after InitCard, on cards already in the hand.
		foreach (int c in eaten) hand.SetCatchedCard(c);
		return hand;
	}

	/// <summary>
	/// The order of phom and of cards in a result varies, so sorting makes the comparisons
	/// order-free.
	/// </summary>
	static List<int> Sorted(IEnumerable<int> cards) { return cards.OrderBy(x => x).ToList(); }

	[Fact]
	public void PhomSearchLeavesTheFewestPoints()
	{
		// 3-4-5 of spades and the three other 5s beat the four 5s (leftover Q, K rather than 3, 4, Q, K)
		List<List<int>> best = Hand(new[] { 8, 12, 16, 17, 18, 19, 48, 44 }).GetListPhomTotNhat();
		Assert.Equal(2, best.Count);
		Assert.Contains(best, p => Sorted(p).SequenceEqual(new[] { 8, 12, 16 }));
		Assert.Contains(best, p => Sorted(p).SequenceEqual(new[] { 17, 18, 19 }));
	}

	[Fact]
	public void PhomSearchPutsNoCardTwice()
	{
		// 12 to 15 are the four 4s, and 12, 16, 20, 24 run 4 to 7 of spades. 12 may sit in only
		// one phom, for example 13-14-15 with 12-16-20-24.
		List<List<int>> best = Hand(new[] { 20, 12, 13, 14, 47, 15, 24, 22, 16, 0 }).GetListPhomTotNhat();
		List<int> all = best.SelectMany(p => p).ToList();
		Assert.Equal(all.Count, all.Distinct().Count());
		Assert.Equal(new[] { 12, 13, 14, 15, 16, 20, 24 }, Sorted(all));
	}

	[Fact]
	public void PhomSearchPutsEachEatenCardInAnotherPhom()
	{
		// 4 of spades and 4 of clubs eaten: not the set of 4s, but 3-4-5 of spades and 2-3-4-5 of clubs
		List<List<int>> best = Hand(new[] { 12, 13, 14, 8, 16, 17, 5, 9 }, 12, 13).GetListPhomTotNhat();
		Assert.Equal(2, best.Count);
		// Each phom holds exactly one of the two eaten cards.
		Assert.All(best, p => Assert.Single(p.Intersect(new[] { 12, 13 })));
		Assert.Contains(best, p => Sorted(p).SequenceEqual(new[] { 8, 12, 16 }));
		Assert.Contains(best, p => Sorted(p).SequenceEqual(new[] { 5, 9, 13, 17 }));
	}

	[Fact]
	public void PhomGameWithABot()
	{
		string me = Game4.Sit(Game4.PhomButton);
		Assert.True(Game4.ClickAction("Bắt đầu"), "the host starts");
		Assert.True(Game4.PlayPhom(), "the game reached its result");
		// The game has ended, so these requests are already in; only a short wait is given.
		foreach (int service in new[] { 55, 57, 58 }) Assert.NotNull(Play.Server.WaitFor(r => r.Service == service && r.Username == me, 100));
		long balance;
		lock (Play.Server.Sync) balance = Play.Server.State.Find(me).Balance;
		// The label must show the server's balance through the client's own formatting.
		Assert.Equal(BemUtil.FormatCurrencyAndRoundUp(balance), Play.Label("Avatar6h/Label Koin"));
	}

	[Fact]
	public void PhomResumeAfterReconnect()
	{
		string me = Game4.Sit(Game4.PhomButton);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		// Nine or more cards in the hand means dealing has finished.
		Assert.True(Play.Until(() => Game4.Find<CardDragDropScript>() != null && Game4.Find<CardDragDropScript>().transform.childCount >= 9), "dealt");
		Game4.LogInAgain(me);
		// the hand (with the cards eaten) as the server keeps it, the turn's buttons when it is mine
		Assert.True(Play.Until(() =>
		{
			CardDragDropScript hand = Game4.Find<CardDragDropScript>();
			lock (Play.Server.Sync)
			{
				// The round changes as the bot plays, so it is read under the lock on each check.
				GameServer.PhomRound r = Play.Server.TableOf(Play.Server.SessionOf(me)).Round as GameServer.PhomRound;
				if (r == null || hand == null) return false;
				List<int> shown = Game4.All().SelectMany(g => g.GetComponents<CardScript>()).Where(c => c.transform.parent == hand.transform).Select(c => c.cardId).ToList();
				// On my turn the button for the stage must show; otherwise only the hand is
				// compared.
				bool buttons = r.Turn != me || Game4.Action(r.Stage == GameServer.PhomRound.Draw ? "Bốc bài" : r.Stage == GameServer.PhomRound.Drop ? "Đánh bài" : r.Stage == GameServer.PhomRound.Ha ? "Hạ bài" : "Gửi bài") != null;
				return Sorted(shown).SequenceEqual(Sorted(r.Hands[me])) && buttons;
			}
		}, 10), "the hand and turn resumed");
	}

	// A card that the phom of an eaten card needs cannot be dropped (the toast); another card can, and the hand goes on.
	[Fact]
	public void DropThatBreaksTheEatenCardsPhomIsRefused()
	{
		string me = Game4.Sit(Game4.PhomButton);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		// the 5 of spades eaten to the 3 and 4 of spades; no other phom
		Game4.Deal(me, GameServer.PhomRound.Drop, new[] { 8, 12, 16, 25, 30, 35, 41, 46, 51, 3 }, 16);
		Func<int, GameObject> card = id => Game4.All().First(g => g.GetComponents<CardScript>().Any(c => c.cardId == id) && g.transform.parent == Game4.Find<CardDragDropScript>().transform);
		Assert.True(Play.Until(() => Game4.Action("Đánh bài") != null && Game4.Find<CardDragDropScript>().transform.childCount >= 10), "my hand resumed");
		// 12 belongs to the phom of the eaten 16, so dropping it must be refused.
		UICamera.Notify(card(12), "OnClick", null);
		Assert.True(Play.Until(() => Game4.ClickAction("Đánh bài")));
		Assert.True(LobbyTests.Shows("Không được đánh quân nằm trong phỏm của quân đã ăn"), "the refusal");
		// Tapping 12 again unselects it before 51 is chosen.
		UICamera.Notify(card(12), "OnClick", null);
		UICamera.Notify(card(51), "OnClick", null);
		Assert.True(Play.Until(() => Game4.ClickAction("Đánh bài")));
		// Ten cards minus the drop leaves 9.
		Assert.True(Play.Until(() => Game4.Find<CardDragDropScript>().transform.childCount == 9), "dropped");
		Assert.True(Play.Until(() => Game4.Action("Bốc bài") != null, 10), "my next turn");
	}

	// An Ù (three phom and a card drawn) goes to the marquee and to the lobby's ticker.
	[Fact]
	public void UGoesToTheTicker()
	{
		string me = Game4.Sit(Game4.PhomButton);
		Assert.True(Game4.ClickAction("Bắt đầu"));
		// 8-12-16, the 7s 25-26-27 and 41-45-49 are three phom in nine cards. The card drawn from
		// the deck makes the Ù.
		Game4.Deal(me, GameServer.PhomRound.Draw, new[] { 8, 12, 16, 25, 26, 27, 41, 45, 49 });
		Assert.True(Play.Until(() => Game4.ClickAction("Bốc bài")), "my turn to draw");
		Assert.True(Play.Until(() => Game4.ClickAction("Ù")), "the Ù offered");
		Assert.True(LobbyTests.Shows("Chúc mừng " + me + " vừa thắng"), "the marquee");
		BemContext.GetInstance().lstHomeMsg.Clear();   // a fresh start of the app: the ticker is asked again
		Play.StartGame();
		Play.Login(me, "123456");
		Assert.True(LobbyTests.Shows("Chúc mừng " + me + " vừa Ù trong bàn Phỏm"), "the ticker");
	}

	[Fact]
	public void CanEatOnlyWithTwoFreeHandCards()
	{
		CardDragDropScript hand = Hand(new[] { 8, 16, 33, 34 });
		Assert.Equal(new[] { 8, 16 }, Sorted(hand.GetListCardCanMakePhomWithACardId(12)));   // 3 _ 5 of spades + 4
		Assert.Equal(new[] { 33, 34 }, Sorted(hand.GetListCardCanMakePhomWithACardId(35)));  // a third 9
		Assert.Null(hand.GetListCardCanMakePhomWithACardId(44));
		// an eaten card does not make a second phom
		Assert.Null(Hand(new[] { 12, 20, 24, 28 }, 20).GetListCardCanMakePhomWithACardId(16));
	}
}

// Playing at a 4-seat table as a user: a new account on a game's table 1 (one bot seated), the action buttons.
public static class Game4
{
	/// <summary>
	/// Lobby buttonIds; Codes maps them to the server's game codes.
	/// </summary>
	public const int PhomButton = 1, BacayButton = 4, LiengButton = 5, MaubinhButton = 7;

	static readonly Dictionary<int, string> Codes = new Dictionary<int, string> { { PhomButton, "phom" }, { BacayButton, "bacay" }, { LiengButton, "lieng" }, { MaubinhButton, "bing" } };

	// A table of the game where only bots sit (one or more), not playing, open, at a small blind.
	public static GameServer.Table FreeTable(int gameButton)
	{
		lock (Play.Server.Sync)
			return Play.Server.TablesOf(Codes[gameButton]).First(t => !t.Playing && t.Seats.Count > 0 && t.Seats.All(x => x.Bot) && t.Password == "" && t.Blind <= 10000);
	}

	// A new account, logged in, joins the table from the table list of the game behind a lobby button.
	public static string Sit(int gameButton, bool host = true, GameServer.Table table = null)
	{
		table = table ?? FreeTable(gameButton);
		// Cleared so ClickAction's one-second guard does not carry over from an earlier sit.
		lastLabel = null;
		string name = "g4" + Guid.NewGuid().ToString("N").Substring(0, 8);
		lock (Play.Server.Sync) Play.Server.State.NewAccount(name, "123456").Balance = 300000;
		Play.StartGame();
		Play.Login(name, "123456");
		GameObject button = null;
		Assert.True(Play.Until(() => (button = All().FirstOrDefault(g => g.GetComponents<ButtonBaseScript>().Any(b => b.buttonId == gameButton))) != null), "the game's lobby button");
		UICamera.Notify(button, "OnClick", null);
		GameObject row = null;
		// The list numbers tables from 1 and Id counts from 0, so Id 0 is row "1".
		string number = (table.Id + 1).ToString();
		Assert.True(Play.Until(() => (row = All().FirstOrDefault(g => g.name == "CellGambTable" && g.transform.Find("LabelTableId").GetComponent<UILabel>().text == number)) != null), "the table list");
		UICamera.Notify(row, "OnClick", null);
		// The host is offered "Bắt đầu", other players "Sẵn sàng".
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneGame4" && Action(host ? "Bắt đầu" : "Sẵn sàng") != null), "seated");
		return name;
	}

	// Plays a Phom hand as a user to its result: eats when the client offers it, else draws; drops the highest card
	// outside the best phom; lays down and sends.
	public static bool PlayPhom()
	{
		return Play.Until(() =>
		{
			CardDragDropScript hand = Find<CardDragDropScript>();
			if (ClickAction("Ván mới")) return true;
			if (Action("Bốc bài") != null)
			{
				// eat when the client offers it, else draw
				int last = (int)typeof(GamePhom).GetField("mLastDropCardId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<GamePhom>());
				List<int> two = hand.GetListCardCanMakePhomWithACardId(last);
				ClickAction(two != null && two.Count == 2 ? "Ăn quân" : "Bốc bài");
				return false;
			}
			// After laying down: "Gửi bài" when the client has selected cards to send, else "Không
			// gửi".
			if (ClickAction("Hạ bài") || ClickAction(hand.GetSelectedCard().Count > 0 ? "Gửi bài" : "Không gửi")) return false;
			// Only with nothing selected, so a card already picked is not tapped again.
			if (Action("Đánh bài") != null && hand.GetSelectedCard().Count == 0)
			{
				// the highest card outside the best phom, never an eaten one
				List<List<int>> best = hand.GetListPhomTotNhat() ?? new List<List<int>>();
				CardScript drop = All().SelectMany(g => g.GetComponents<CardScript>()).Where(c => c.transform.parent == hand.transform && !c.isCatched)
					.OrderBy(c => best.Any(p => p.Contains(c.cardId)) ? 1 : 0).ThenByDescending(c => c.cardId / 4).FirstOrDefault();
				if (drop != null) UICamera.Notify(drop.gameObject, "OnClick", null);
				ClickAction("Đánh bài");
			}
			return false;
		}, 90);
	}

	// My Phom hand as the server keeps it and my turn at a stage (the bot holds the lowest 9 other cards, the deck the
	// rest, lowest first); logged in again, the client shows it (resume).
	public static void Deal(string me, int stage, int[] mine, params int[] eaten)
	{
		// Waiting for the deal lets the round exist before its hands are overwritten.
		Assert.True(Play.Until(() => Find<CardDragDropScript>() != null && Find<CardDragDropScript>().transform.childCount >= 9), "dealt");
		lock (Play.Server.Sync)
		{
			GameServer.PhomRound r = (GameServer.PhomRound)Play.Server.TableOf(Play.Server.SessionOf(me)).Round;
			// rest is in ascending order: the bot gets the lowest 9 and the deck the rest, lowest
			// first.
			List<int> rest = Enumerable.Range(0, 52).Except(mine).ToList();
			r.Hands[me] = mine.ToList();
			// The other hand is the first other name in Order.
			r.Hands[r.Order.First(u => u != me)] = rest.Take(9).ToList();
			r.Deck = rest.Skip(9).ToList();
			// The eaten cards are added to any already recorded for me.
			r.Eaten[me].AddRange(eaten);
			r.Turn = me;
			r.Stage = stage;
			r.LastDrop = -1;
		}
		// The client learns the new hand only by logging in again.
		LogInAgain(me);
	}

	// Sets the amount slider (PanelSetBlind) to a position and taps OK, as a user drags it.
	public static void Slide(float value)
	{
		PanelKoinSlider slider = null;
		Assert.True(Play.Until(() => (slider = Find<PanelKoinSlider>()) != null), "the amount slider");
		// UISlider's value runs from 0 to 1.
		slider.transform.Find("Box/ControlSlider").GetComponent<UISlider>().value = value;
		slider.ButtonOkClick();
	}

	// A new start of the game, the same account logged in again: back at its table, the game resumed (222).
	public static void LogInAgain(string me)
	{
		Play.StartGame();
		Commands.Type("TextFieldUsername", me);
		Commands.Type("TextFieldPassword", "123456");
		Commands.Call("LoginScene.ButtonLoginClick");
		// WaitFor with 0 looks once, and Until repeats that every frame for up to 15 seconds.
		Assert.True(Play.Until(() => Application.loadedLevelName == "SceneGame4" && Play.Server.WaitFor(r => r.Service == 222 && r.Username == me, 0) != null, 15), "back at the table, resumed");
	}

	public static IEnumerable<GameObject> All()
	{
		// Depth first from the roots. Children are pushed in reverse so they come out in order,
		// and an inactive object is skipped with all it holds.
		Stack<Transform> todo = new Stack<Transform>(Player.Roots.Select(r => r.transform));
		while (todo.Count > 0)
		{
			Transform t = todo.Pop();
			if (!t.gameObject.activeInHierarchy) continue;
			yield return t.gameObject;
			for (int i = t.childCount - 1; i >= 0; i--) todo.Push(t.GetChild(i));
		}
	}

	public static T Find<T>() where T : Component
	{
		// The first in All's order, or null when none is active.
		return All().SelectMany(g => g.GetComponents<T>()).FirstOrDefault();
	}

	// The action button on show with this label, or null.
	public static GameObject Action(string label)
	{
		// Only direct children of PanelGameAction that have a button and a Label child count.
		return All().FirstOrDefault(g => g.transform.parent != null && g.transform.parent.name == "PanelGameAction" && g.GetComponents<ButtonBaseScript>().Length > 0
			&& g.transform.Find("Label").GetComponent<UILabel>().text == label);
	}

	static string lastLabel;
	static float lastTime;

	// Taps the action button with this label when on show (not the same one again within a second, as a user waits).
	public static bool ClickAction(string label)
	{
		GameObject go = Action(label);
		// The same label within a second is refused so a per-frame Until does not tap twice; a
		// different label is never held back.
		if (go == null || (label == lastLabel && Time.time - lastTime < 1f)) return false;
		lastLabel = label;
		lastTime = Time.time;
		UICamera.Notify(go, "OnClick", null);
		return true;
	}
}
