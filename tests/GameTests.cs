/*
 * Plays the video poker game through the example's Scene by tapping buttons by name, then checks
 * screens, texts, PlayerPrefs values and console lines. Each test gets its own temporary prefs
 * file through PLAYERPREFS_FILE and captures the console, so sound and Chartboost calls can be
 * read back as text. Start builds a scene and advances the host seven seconds so the splash's
 * delayed call has run; Play then taps play to reach the game screen. A new Scene clears the
 * host's objects, invokes and quit flag but not the prefs file, so a second Play in one test acts
 * as a restart with the saved values.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// CardController.m_Obj, UIManager.soundAudioSouce, the host and PlayerPrefs are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's jobs, played on the example's scene by its button taps.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// Collects all console output of this test; sound and Chartboost lines are filtered out of it
	/// by their prefixes.
	/// </summary>
	StringWriter console = new StringWriter();
	/// <summary>
	/// An empty file reads as no keys, since PlayerPrefs builds its dictionary from the file's
	/// lines.
	/// </summary>
	string prefs = Path.GetTempFileName();

	/// <summary>
	/// xUnit builds a fresh instance per test, so both process-wide settings are set again before
	/// every test.
	/// </summary>
	public GameTests()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Console.SetOut(console);
	}

	/// <summary>
	/// The console stays redirected until the next test's constructor replaces the writer.
	/// </summary>
	public void Dispose()
	{
		File.Delete(prefs);
	}

	/// <summary>
	/// Seven seconds is past the splash's delay: the first test sees the splash still up after six
	/// seconds and gone after seven.
	/// </summary>
	static Scene Start(bool resetPref = false)
	{
		Scene scene = new Scene(resetPref);
		Host.Advance(7f);
		return scene;
	}

	static Scene Play()
	{
		Scene scene = Start();
		// Play is reachable only once the menu is active, so this fails if the splash never left.
		Assert.True(scene.Tap("play"));
		return scene;
	}

	static CardInfo Card(Scene scene, int i)
	{
		// i is zero-based here, while the card buttons are named card1 to card5.
		return scene.cardController.deckCards[i].GetComponent<CardInfo>();
	}

	static string Image(Scene scene, int i)
	{
		// Reads "default" while the card is face down, else the face sprite's file name.
		return scene.cardController.deckCards[i].GetComponent<UnityEngine.UI.Image>().sprite.name;
	}

	/// <summary>
	/// Deals, holds the given cards (such as "Th Jh Qh Kh Ah") in place of the dealt ones, and draws.
	/// </summary>
	static void Draw(Scene scene, string hand)
	{
		// The first deck tap deals; the dealt cards are then overwritten so the draw scores a
		// fixed hand.
		Assert.True(scene.Tap("deck"));
		string[] cards = hand.Split(' ');
		// Rank comes first, suit second: "Th" gives Shape 3 from "scdh" and number 8 + 2 = 10 from
		// "23456789TJQKA"; "Ah" gives 14.
		for (int i = 0; i < 5; i++)
			Card(scene, i).updateCardInfo(new CardInfo((CardInfo.Shape)"scdh".IndexOf(cards[i][1]), "23456789TJQKA".IndexOf(cards[i][0]) + 2, cards[i], null));
		// The second tap draws and scores the hand as set.
		Assert.True(scene.Tap("deck"));
	}

	[Fact]
	public void StartShowsTheSplashThenTheMenuAfterSevenSeconds()
	{
		// Built without Start so the clock begins at zero and the splash can be timed in steps.
		Scene scene = new Scene(false);
		Host.Advance(6f);
		Assert.Contains("Splash", scene.Screen());
		Host.Advance(1f);
		Assert.DoesNotContain("Splash", scene.Screen());
		Assert.Contains("Menu", scene.Screen());
		// One AudioSource per SoundEnum member, named as its camera child and kept in enum order.
		Assert.Equal(Enum.GetNames(typeof(UIManager.SoundEnum)), UIManager.soundAudioSouce.Select(s => s.name));
	}

	[Fact]
	public void SwapShowsEachScreenRefreshed()
	{
		Scene scene = Play();
		Assert.Contains("Level: 1", scene.Screen());
		Assert.Contains("Picture [bg_beauty1]", scene.Screen());
		scene.Tap("menu");
		scene.Tap("gallery");
		// A fresh prefs file has one picture unlocked.
		Assert.Contains("Label: 1 / 1", scene.Screen());
		scene.Tap("menu");
		scene.Tap("statistics");
		Assert.Contains("WIN_PER: 0%", scene.Screen());
		scene.Tap("menu");
		scene.Tap("payouts");
		Assert.Contains("royalFlush: 0", scene.Screen());
		// Swap must hide the screen it leaves: statistics was shown just before payouts.
		Assert.DoesNotContain("Statistics", scene.Screen());
	}

	[Fact]
	public void BetRisesAndWrapsOverFifty()
	{
		Scene scene = Play();
		// The bet after each tap in turn; the last step shows a bet past 50 going back to 5.
		foreach (var step in new[] { Tuple.Create("bet5", 10), Tuple.Create("bet15", 25), Tuple.Create("bet50", 50), Tuple.Create("bet5", 5) })
		{
			scene.Tap(step.Item1);
			Assert.Equal("Bet: $" + step.Item2, scene.score.m_txtBet.text);
		}
	}

	[Fact]
	public void DealShowsFiveDifferentCardsFaceUp()
	{
		Scene scene = Play();
		scene.Tap("deck");
		// Name plus shape per card, so five distinct strings mean no card repeats in the hand.
		Assert.Equal(5, Enumerable.Range(0, 5).Select(i => Card(scene, i).names + Card(scene, i).shape).Distinct().Count());
		for (int i = 0; i < 5; i++)
		{
			Assert.True(Card(scene, i).isOpen);
			Assert.Equal(Card(scene, i).sprite.name, Image(scene, i));
		}
		Assert.Equal("Choose the cards to discard then tap the deck to draw.", scene.cardController.m_txtTaskbar.text);
		var dealt = new System.Collections.Generic.HashSet<string>();
		for (int n = 0; n < 300; n++)
		{
			// Forcing the deal state lets every deck tap deal afresh; over 300 deals all 52 faces
			// should turn up.
			scene.cardController.m_eGameState = CardController.PLAYSTATE_ENUM.RND_SHUFFLE;
			scene.Tap("deck");
			dealt.UnionWith(Enumerable.Range(0, 5).Select(i => Image(scene, i)));
		}
		Assert.Equal(52, dealt.Count);
	}

	[Fact]
	public void TappedCardTurnsFaceDownThenBackUp()
	{
		Scene scene = Play();
		scene.Tap("deck");
		// A card tap toggles the card face down, and a second tap turns it back up.
		scene.Tap("card2");
		Assert.False(Card(scene, 1).isOpen);
		Assert.Equal("default", Image(scene, 1));
		scene.Tap("card2");
		Assert.True(Card(scene, 1).isOpen);
		Assert.Equal(Card(scene, 1).sprite.name, Image(scene, 1));
	}

	[Fact]
	public void DrawReplacesDiscardedCardsAndScoresTheHand()
	{
		Scene scene = Play();
		scene.Tap("deck");
		string[] dealt = Enumerable.Range(0, 5).Select(i => Card(scene, i).sprite.name).ToArray();
		// Turning card1 face down marks it for discard.
		scene.Tap("card1");
		scene.Tap("deck");
		Assert.True(Card(scene, 0).isOpen);
		// The replacement is none of the five dealt cards.
		Assert.DoesNotContain(Image(scene, 0), dealt);
		// Exactly one of the win and lose dialogs opens.
		Assert.True(scene.score.m_pWin.activeSelf ^ scene.score.m_pLose.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("HANDS_PLAYED"));
		// Each hand adds one to exactly one PayOut key among those below max.
		Assert.Equal(1, Enumerable.Range(0, (int)CardController.PayOut.max).Sum(p => PlayerPrefs.GetInt(((CardController.PayOut)p).ToString())));
	}

	/// <summary>
	/// Ace counts high in T-A and low in A-2-3-4-5; a pair of tens loses while a pair of jacks pays
	/// twoSimilar.
	/// </summary>
	[Theory]
	[InlineData("Th Jh Qh Kh Ah", CardController.PayOut.royalFlush)]
	[InlineData("Ts Jh Qd Kc Ah", CardController.PayOut.straight)]
	[InlineData("9s Ts Js Qs Ks", CardController.PayOut.straightFlush)]
	[InlineData("Ad 2s 3c 4h 5s", CardController.PayOut.straight)]
	[InlineData("7c 7d 7h 7s 2c", CardController.PayOut.fourOfKind)]
	[InlineData("Kc Kd Kh 3s 3c", CardController.PayOut.fullHouse)]
	[InlineData("2h 5h 9h Jh Kh", CardController.PayOut.flush)]
	[InlineData("Qc Qd Qh 3s 9c", CardController.PayOut.threeOfKind)]
	[InlineData("4c 4d 9h 9s Kc", CardController.PayOut.twoPair)]
	[InlineData("Jc Jd 3h 6s 9c", CardController.PayOut.twoSimilar)]
	[InlineData("Tc Td 3h 6s 9c", CardController.PayOut.Lost)]
	[InlineData("2c 5d 9h Js Kc", CardController.PayOut.Lost)]
	public void HeldHandIsNamed(string hand, CardController.PayOut payout)
	{
		Scene scene = Play();
		Draw(scene, hand);
		Assert.Equal(1, PlayerPrefs.GetInt(payout.ToString()));
		Assert.Equal(payout != CardController.PayOut.Lost, scene.score.m_pWin.activeSelf);
	}

	[Fact]
	public void WinIsPaidAndReportedAfterARestart()
	{
		Scene scene = Play();
		Draw(scene, "Jc Jd 3h 6s 9c");
		// A jacks-or-better pair pays twice the starting bet of 5.
		Assert.Equal("Jack or above pair! x2\n10$ Winning hand!!!", scene.score.m_ptxtMsg.text);
		Assert.Equal("Won: $10", scene.score.m_txtWon.text);
		// The second Play rebuilds the scene on the same prefs, so total winnings add up to 20
		// across the restart.
		scene = Play();
		Draw(scene, "Qc Qd 3h 6s 9c");
		Assert.Equal("Jack or above pair! x2\n10$ Winning hand!!!", scene.score.m_ptxtMsg.text);
		Assert.Equal(10, PlayerPrefs.GetInt(Score.LASTWIN_AMNT));
		Assert.Equal(20, PlayerPrefs.GetInt("TOTAL_WINNINGS"));
	}

	[Fact]
	public void DoubleUpWonOnTheFirstTapOfAHigherCard()
	{
		Scene scene = Play();
		Draw(scene, "Jc Jd 3h 6s 9c");
		// While the Win dialog is open only its own buttons are reachable, so deck cannot be
		// tapped.
		Assert.False(scene.Tap("deck"));
		scene.Tap("double");
		// After double, card 0 is the dealer's face-up card and the other four lie face down.
		int dealer = Card(scene, 0).cardNumber;
		Assert.True(dealer <= 10);
		Assert.Equal(Card(scene, 0).sprite.name, Image(scene, 0));
		for (int i = 1; i < 5; i++)
		{
			Assert.False(Card(scene, i).isOpen);
			Assert.Equal("default", Image(scene, i));
		}
		// Picks the first of cards 1 to 3 above 10, which beats the dealer's card of 10 or less.
		int higher = Enumerable.Range(1, 3).First(i => Card(scene, i).cardNumber > 10);
		scene.Tap("card" + (higher + 1));
		Assert.True(scene.cardController.m_pDoubleupWin.activeSelf);
		Assert.Equal("You win 20$", scene.cardController.s_DoubleUpText.text);
		Assert.Equal("Credits: $120", scene.score.m_txtCredits.text);
		// A won double-up unlocks one more picture, here from 1 to 2.
		Assert.Equal(2, PlayerPrefs.GetInt(Score.UNLOCKED_IMAGES));
		Assert.Equal("Won: $25", Play().score.m_txtWon.text);
	}

	[Fact]
	public void DoubleUpLostOnALowerCardAndItsDialogSetsUpTheNextDeal()
	{
		Scene scene = Play();
		PlayerPrefs.SetInt(Score.UNLOCKED_IMAGES, 3);
		Draw(scene, "Jc Jd 3h 6s 9c");
		scene.Tap("double");
		// Setting the tapped card to 2 makes the double-up lose.
		Card(scene, 1).cardNumber = 2;
		scene.Tap("card2");
		Assert.True(scene.cardController.m_pDoubleupLose.activeSelf);
		Assert.Equal("Credits: $95", scene.score.m_txtCredits.text);
		// A lost double-up takes one unlocked picture back, here from 3 to 2.
		Assert.Equal(2, PlayerPrefs.GetInt(Score.UNLOCKED_IMAGES));
		// ok closes the lose dialog and sets up the next deal.
		scene.Tap("ok");
		Assert.False(scene.cardController.m_pDoubleupLose.activeSelf);
		Assert.Equal(CardController.PLAYSTATE_ENUM.RND_SHUFFLE, scene.cardController.m_eGameState);
		Assert.Equal("Tap the deck to deal.", scene.cardController.m_txtTaskbar.text);
	}

	[Fact]
	public void CollectGoesBackToTheDeal()
	{
		Scene scene = Play();
		Draw(scene, "Jc Jd 3h 6s 9c");
		scene.Tap("collect");
		Assert.False(scene.score.m_pWin.activeSelf);
		Assert.Equal(CardController.PLAYSTATE_ENUM.RND_SHUFFLE, scene.cardController.m_eGameState);
		Assert.Equal("Tap the deck to deal.", scene.cardController.m_txtTaskbar.text);
	}

	[Fact]
	public void StatisticsCountWinsAndLossesThenClearAndReset()
	{
		Scene scene = Play();
		Draw(scene, "Jc Jd 3h 6s 9c");
		scene.Tap("collect");
		// collect ends the win, and this hand then loses.
		Draw(scene, "2c 5d 9h Js Kc");
		scene.Tap("ok");
		Assert.False(scene.score.m_pLose.activeSelf);
		Assert.Equal("Tap the deck to deal.", scene.cardController.m_txtTaskbar.text);
		scene.Tap("menu");
		scene.Tap("statistics");
		// In STATISTIC_NUM order: one win from two hands gives 50%.
		Assert.Equal(new[] { "2", "1", "50%", "1", "1", "$10", "$10", "$0" }, scene.score.m_txtStatisticScore.Select(t => t.text));
		scene.Tap("clear");
		scene.Tap("yes");
		Assert.Equal(new[] { "0", "0", "0%", "0", "0", "$0", "$0", "$0" }, scene.score.m_txtStatisticScore.Select(t => t.text));
		// Clear empties the statistics but keeps the credits; Reset then puts them back to 100.
		Assert.Equal("Credits: $95", scene.score.m_txtCredits.text);
		scene.Tap("reset");
		scene.Tap("yes");
		Assert.False(scene.ui.m_pReset.activeSelf);
		Assert.Equal("Credits: $100", scene.score.m_txtCredits.text);
	}

	[Fact]
	public void PayoutTableCountsEachWinningHand()
	{
		Scene scene = Play();
		Draw(scene, "4c 4d 9h 9s Kc");
		scene.Tap("collect");
		scene.Tap("menu");
		scene.Tap("payouts");
		Assert.Contains("twoPair: 1", scene.Screen());
		Assert.Contains("twoSimilar: 0", scene.Screen());
	}

	[Fact]
	public void GalleryPagesThroughUnlockedPicturesWithinBoundsAndClears()
	{
		// Set before Start so the gallery sees three pictures when it loads.
		PlayerPrefs.SetInt(Score.UNLOCKED_IMAGES, 3);
		Scene scene = Start();
		scene.Tap("gallery");
		// previous on the first picture and next on the last stay put, keeping the index within 1
		// to 3.
		foreach (var step in new[] { Tuple.Create("previous", 1), Tuple.Create("next", 2), Tuple.Create("last", 3), Tuple.Create("next", 3), Tuple.Create("first", 1) })
		{
			scene.Tap(step.Item1);
			Assert.Equal(step.Item2 + " / 3", scene.gallery.txtLabel.text);
			Assert.Contains("Viewer [bg_beauty" + step.Item2 + "]", scene.Screen());
		}
		scene.Tap("clear");
		scene.Tap("yes");
		Assert.Equal("1 / 1", scene.gallery.txtLabel.text);
		Assert.DoesNotContain("ClearGallery", scene.Screen());
	}

	[Fact]
	public void AdsAreCalledAtStartOnALostHandAndFromTheMenu()
	{
		Scene scene = Start();
		scene.Tap("ad");
		scene.Tap("moreapps");
		scene.Tap("play");
		Draw(scene, "2c 5d 9h Js Kc");
		// Substring(12) drops the "Chartboost: " prefix; init and both caches come at start, the
		// last show after the lost hand.
		Assert.Equal(new[] { "init", "cacheInterstitial Startup", "cacheMoreApps None", "showInterstitial Startup", "showMoreApps None", "showInterstitial Startup" },
			console.ToString().Split('\n').Where(l => l.StartsWith("Chartboost: ")).Select(l => l.Substring(12).Trim()));
	}

	[Fact]
	public void EachActionPlaysItsSound()
	{
		Scene scene = Play();
		scene.Tap("bet5");
		scene.Tap("bet15");
		scene.Tap("bet50");
		scene.Tap("deck");
		scene.Tap("card1");
		// Each bet button has its own sound; Substring(7) drops the "sound: " prefix and order
		// counts.
		Assert.Equal(new[] { "CLICK", "CLICK", "BET1", "BET2", "BET3", "SHUFFLE", "CARD_DRAW", "CARD_DRAW" },
			console.ToString().Split('\n').Where(l => l.StartsWith("sound: ")).Select(l => l.Substring(7).Trim()));
	}

	[Fact]
	public void ExitQuitsOnlyWhenConfirmed()
	{
		Scene scene = Start();
		scene.Tap("exit");
		// no closes the dialog without quitting.
		scene.Tap("no");
		Assert.False(Host.quit);
		scene.Tap("exit");
		scene.Tap("yes");
		Assert.True(Host.quit);
	}

	[Fact]
	public void CreditsAndStatisticsSurviveARestartUnlessReset()
	{
		Scene scene = Play();
		Draw(scene, "2c 5d 9h Js Kc");
		// The lost hand's credits and hand count carry over the restart.
		scene = Play();
		Assert.Equal("Credits: $95", scene.score.m_txtCredits.text);
		Assert.Equal(1, PlayerPrefs.GetInt("HANDS_PLAYED"));
		// Ticking the reset box clears the saved credits and statistics before the scene starts.
		scene = Start(true);
		Assert.Equal("Credits: $100", scene.score.m_txtCredits.text);
		Assert.Equal(0, PlayerPrefs.GetInt("HANDS_PLAYED"));
	}
}
