// The example plays Unity's part for the video poker scripts: it builds the scene's objects with
// their fields set as the Inspector would, starts them, lets the splash's time pass, then passes
// each typed button tap to the handlers that the scene wires to that button and shows the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
	public GameObject canvas;
	public UIManager ui;
	public Score score;
	public CardController cardController;
	public GalleryManager gallery;

	/// <summary>
	/// The scene's buttons: the screen or dialog they sit on, their name and their handlers.
	/// </summary>
	List<Tuple<GameObject, string, Action>> buttons = new List<Tuple<GameObject, string, Action>>();

	/// <summary>
	/// Dialogs: while one is open, only its own buttons can be tapped.
	/// </summary>
	List<GameObject> dialogs = new List<GameObject>();

	/// <summary>
	/// Builds the scene and starts its behaviours.
	/// </summary>
	/// <param name="resetPref">The Inspector's UIManager.m_bResetPref tick box</param>
	public Scene(bool resetPref)
	{
		Host.Clear();
		GameObject manager = new GameObject("GameManager");
		ui = manager.AddComponent(new UIManager());
		gallery = manager.AddComponent(new GalleryManager());
		score = manager.AddComponent(new Score());
		cardController = manager.AddComponent(new CardController());
		ui.m_bResetPref = resetPref;
		ui.cardController = cardController;
		cardController.m_score = score;

		ui.m_Camera = new GameObject("Main Camera");
		foreach (UIManager.SoundEnum sound in Enum.GetValues(typeof(UIManager.SoundEnum)))
			Child(ui.m_Camera, sound.ToString()).AddComponent(new AudioSource());

		canvas = new GameObject("Canvas");
		Child(canvas, "Splash", "splash");
		GameObject menu = ui.m_sMainMenu = Child(canvas, "Menu", "menu", false);
		GameObject ingame = Child(canvas, "InGame", "ingame", false);
		GameObject galleryScreen = Child(canvas, "Gallery", "gallery", false);
		GameObject statistics = Child(canvas, "Statistics", "statistics", false);
		GameObject payouts = Child(canvas, "Payouts", "payouts", false);

		Button(menu, "play", () => ui.Swap(ingame));
		Button(menu, "gallery", () => ui.Swap(galleryScreen));
		Button(menu, "statistics", () => { ui.Swap(statistics); score.statistics_Load(); });
		Button(menu, "payouts", () => { ui.Swap(payouts); ui.loadPayoutData(); });
		Button(menu, "ad", ui.showInterstitialsAd);
		Button(menu, "moreapps", ui.ShowMoreApps);
		ui.m_pExit = Dialog(menu, "Exit", "exit", "no");
		Button(ui.m_pExit, "yes", ui.ExitGame);

		ui.m_txtCurrentLevel = Label(ingame, "Level");
		ui.m_InGameImg = Child(ingame, "Picture").AddComponent(new Image());
		score.m_txtBet = Label(ingame, "Bet");
		score.m_txtWon = Label(ingame, "Won");
		score.m_txtCredits = Label(ingame, "Credits");
		cardController.m_txtTaskbar = Label(ingame, "Taskbar");
		cardController.m_tabTheDeck = Child(ingame, "TapTheDeck");
		cardController.deckCards = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject card = cardController.deckCards[i] = Child(ingame, "Card" + (i + 1));
			card.AddComponent(new Image()).sprite = Resources.Load<Sprite>("default");
			CardInfo info = card.AddComponent(new CardInfo(CardInfo.Shape.Spades, 0, string.Empty, null));
			Button(ingame, "card" + (i + 1), () => { ui.onCardTap(); info.onCardClick(); });
		}
		for (int i = 0; i < 3; i++)
		{
			int value = i;
			Button(ingame, "bet" + new[] { 5, 15, 50 }[i], () => score.increaseBet(value));
		}
		Button(ingame, "deck", cardController.generateRandomCards);
		score.m_pWin = Dialog(ingame, "Win", null, null);
		score.m_ptxtMsg = Label(score.m_pWin, "Message");
		Button(score.m_pWin, "double", () => { ui.showDialog(score.m_pWin); cardController.win_OK(); });
		Button(score.m_pWin, "collect", () => { ui.showDialog(score.m_pWin); cardController.win_Cancel(); });
		score.m_pLose = Dialog(ingame, "Lose", null, "ok");
		cardController.m_pDoubleupWin = Dialog(ingame, "WinDoubleup", null, "ok");
		cardController.s_DoubleUpText = Label(cardController.m_pDoubleupWin, "DoubleUpText");
		cardController.m_pDoubleupLose = Dialog(ingame, "LoseDoubleup", null, "ok");

		score.m_txtStatisticScore = Enumerable.Range(0, (int)Score.STATISTIC_NUM.MAX).Select(i => Label(statistics, ((Score.STATISTIC_NUM)i).ToString())).ToArray();
		ui.m_pClear = Dialog(statistics, "Clear", "clear", "no");
		Button(ui.m_pClear, "yes", () => score.statistics_Clear(ui.m_pClear));
		ui.m_pReset = Dialog(statistics, "Reset", "reset", "no");
		Button(ui.m_pReset, "yes", () => score.resetStatisticsScore(ui.m_pReset));

		ui.m_txtPayoutScore = Enumerable.Range(0, 9).Select(k => Label(payouts, ((CardController.PayOut)(8 - k)).ToString())).ToArray();

		gallery.picViewer = Child(galleryScreen, "Viewer");
		gallery.picViewer.AddComponent(new Image());
		gallery.txtLabel = Label(galleryScreen, "Label");
		foreach (string name in new[] { "First", "Previous", "Next", "Last" })
		{
			GameObject navigator = new GameObject(name);
			Button(galleryScreen, name.ToLower(), () => gallery.galleryNavigator(navigator));
		}
		GameObject clearGallery = Dialog(galleryScreen, "ClearGallery", "clear", "no");
		Button(clearGallery, "yes", () => gallery.ClearGallery(clearGallery));

		foreach (GameObject screen in new[] { ingame, galleryScreen, statistics, payouts })
			Button(screen, "menu", () => ui.Swap(menu));
		Host.StartAll();
	}

	GameObject Child(GameObject parent, string name, string tag = "Untagged", bool active = true)
	{
		GameObject child = new GameObject(name, tag, active);
		child.transform.SetParent(parent.transform);
		return child;
	}

	Text Label(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent(new Text());
	}

	/// <summary>
	/// A closed dialog, with the buttons (if any) on its screen that opens it and on it that closes it.
	/// </summary>
	GameObject Dialog(GameObject screen, string name, string opener, string closer)
	{
		GameObject dialog = Child(screen, name, "Untagged", false);
		dialogs.Add(dialog);
		if (opener != null)
			Button(screen, opener, () => ui.showDialog(dialog));
		if (closer != null)
			Button(dialog, closer, () => ui.showDialog(dialog));
		return dialog;
	}

	void Button(GameObject owner, string name, Action handlers)
	{
		buttons.Add(Tuple.Create(owner, name, handlers));
	}

	IEnumerable<Tuple<GameObject, string, Action>> Reachable()
	{
		GameObject open = dialogs.FirstOrDefault(d => d.activeInHierarchy);
		return buttons.Where(b => b.Item1.activeInHierarchy && (open == null || b.Item1 == open));
	}

	/// <summary>
	/// Taps the button of that name on the screen; false when there is none.
	/// </summary>
	public bool Tap(string name)
	{
		Tuple<GameObject, string, Action> button = Reachable().FirstOrDefault(b => b.Item2 == name);
		if (button == null)
			return false;
		button.Item3();
		return true;
	}

	public string Screen()
	{
		return Host.Render(canvas) + "Buttons: " + string.Join(", ", Reachable().Select(b => b.Item2)) + Environment.NewLine;
	}

	public static void Main(string[] args)
	{
		Scene scene = new Scene(args.Contains("--reset"));
		Console.Write(scene.Screen());
		// Unity's frames: time passes until the splash's Invoke has run.
		while (Host.pending)
		{
			Thread.Sleep(100);
			Host.Advance(0.1f);
		}
		Console.Write(scene.Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!scene.Tap(line.Trim()))
				Console.WriteLine("There is no button \"" + line.Trim() + "\" on this screen.");
			if (Host.quit)
				return;
			Console.Write(scene.Screen());
		}
	}
}
