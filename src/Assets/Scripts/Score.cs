/*
 * Tracks the bet, the running won total and the credits, turns each finished hand's PayOut into
 * winnings, and keeps long-term statistics in PlayerPrefs. Start loads "won" and "credits",
 * increaseBet cycles the bet, and calculateScore is called by CardController once the hand is
 * drawn. calculateScore works out this hand's gain by comparing m_iWon with the "won" value still
 * saved from the previous hand, so Save must run only at its end. statistics_Load shows the stored
 * counters, while statistics_Clear and resetStatisticsScore zero different sets of them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls statistics for input bets, calculate agains win credits, and lose credits.
/// </summary>
public class Score : MonoBehaviour {

    /// <summary>
    /// Current bet amount.
    /// </summary>
    public int m_iBet;
    
    /// <summary>
    /// User's won credits.
    /// </summary>
    public int m_iWon;

    /// <summary>
    /// User's last won amount.
    /// </summary>
    public int m_iLastWon;

    /// <summary>
    /// Holds total credits.
    /// </summary>
    public int m_iCredits;

    /// <summary>
    /// Text display for bet amount.
    /// </summary>
    public Text m_txtBet;

    /// <summary>
    /// Text display for won credits.
    /// </summary>
    public Text m_txtWon;

    /// <summary>
    /// Text display for total credits.
    /// </summary>
    public Text m_txtCredits;

    /// <summary>
    /// Text display for information
    /// </summary>
    public Text m_ptxtMsg;

    /// <summary>
    /// InformationDisplay objhect.
    /// </summary>
    public GameObject m_pWin;

    /// <summary>
    /// Lose credit display object.
    /// </summary>
    public GameObject m_pLose;

    /// <summary>
    /// Text display for statistics.
    /// </summary>
    public Text[] m_txtStatisticScore;

    /// <summary>
    /// Defines statistics data.
    /// </summary>
    public enum STATISTIC_NUM
    {
        /// <summary>
        /// Each member's name, via ToString, is the PlayerPrefs key for that statistic, and its
        /// numeric value indexes m_txtStatisticScore; MAX only bounds the loops, so renaming or
        /// reordering a member moves its stored data or its label.
        /// </summary>
        HANDS_PLAYED = 0,
        WINING_HANDS,
        WIN_PER,
        LONGEST_WIN_STREAK,
        LONGEST_LOSING_STREAK,
        TOTAL_WINNINGS,
        TOTAL_WAGERED,
        PROFIT,
        MAX
    }

    /// <summary>
    /// Holds user's winning streak score.
    /// </summary>
    public static string WINSTREAK_COUNT = "WINSTREAK_COUNT";

    /// <summary>
    /// Holds' user's losing streak score.
    /// </summary>
    public static string LOSESTREAK_COUNT = "LOSESTREAK_COUNT";

    /// <summary>
    /// Holds user's unlocked images.
    /// </summary>
    public static string UNLOCKED_IMAGES = "UNLOCKED_IMAGES";
    
    /// <summary>
    /// Holds user's last winning score.
    /// </summary>
    public static string LASTWIN_AMNT = "LASTWIN_AMNT";
    
    /// <summary>
    /// Inits class.
    /// </summary>
    void Start () {
        // The bet is not persisted and restarts at 5, while won and credits fall back to 0 and 100
        // when nothing is saved yet.
        m_iBet = 5;
        m_iWon = PlayerPrefs.GetInt("won", 0);
        m_iCredits = PlayerPrefs.GetInt("credits", 100);

        m_txtBet.text = "Bet: $" + m_iBet;
        m_txtWon.text = "Won: $" + m_iWon;
        m_txtCredits.text = "Credits: $" + m_iCredits;
    }

    /// <summary>
    /// Saves score data.
    /// </summary>
    public void Save()
    {
        // Saving "won" closes the hand: calculateScore reads this key as the total before the hand
        // to derive the hand's gain.
        PlayerPrefs.SetInt("won", m_iWon);
        PlayerPrefs.SetInt("credits", m_iCredits);
        m_txtBet.text = "Bet: $" + m_iBet;
        // Here the Won label shows the last hand's payout, not the running m_iWon total that Start
        // displays.
        m_txtWon.text = "Won: $" + m_iLastWon;
        m_txtCredits.text = "Credits: $" + m_iCredits;
    }

    /// <summary>
    /// Event is called every frame.
    /// </summary>
	void Update ()
    {

    }

    /// <summary>
    /// Increase bet amount.
    /// </summary>
    /// <param name="value">Increment value</param>
    public void increaseBet(int value)
    {
        // 0 adds 5, 1 adds 15 and 2 jumps to 50; any other value leaves the bet alone but still
        // refreshes the label.
        switch(value)
        {
            case 0: m_iBet += 5; UIManager.PlaySound(UIManager.SoundEnum.BET1); break;
            case 1: m_iBet += 15; UIManager.PlaySound(UIManager.SoundEnum.BET2); break;
            case 2: m_iBet = 50; UIManager.PlaySound(UIManager.SoundEnum.BET3); break;
        }

        // Going past 50 wraps back to the minimum, e.g. 45 + 15 = 60 becomes 5, and 50 + 5 = 55
        // also becomes 5.
        if(m_iBet > 50)
        {
            m_iBet = 5;
        }
        m_txtBet.text = "Bet: $" + m_iBet;
    }

    /// <summary>
    /// Calculates score with given cards info.
    /// </summary>
    /// <param name="payout">Card's info.</param>
    public void calculateScore(CardController.PayOut payout)
    {
        // Calculates PERCENTAGE_WIN
        string des = string.Empty;

        // The wager is counted before the outcome is known, so every call adds the bet whether the
        // hand wins or loses.
        PlayerPrefs.SetInt(STATISTIC_NUM.TOTAL_WAGERED.ToString(), (PlayerPrefs.GetInt(STATISTIC_NUM.TOTAL_WAGERED.ToString(), 0) + m_iBet));

        // Each winning case sets m_iLastWon to bet times its multiplier and adds the same amount
        // to m_iWon, e.g. a bet of 10 on a full house gives 500 both ways; Lost subtracts the bet
        // from m_iWon and zeroes m_iLastWon.
        switch (payout)
        {
            case CardController.PayOut.royalFlush: { m_iLastWon = m_iBet * 500; m_iWon = m_iWon + (m_iBet * 500); des = "Royal flush! x500"; } break;
            case CardController.PayOut.straightFlush: { des = "Straight flush! x200"; m_iLastWon = m_iBet * 200; m_iWon = m_iWon + (m_iBet * 200); } break;
            case CardController.PayOut.fourOfKind: { m_iLastWon = m_iBet * 100; m_iWon = m_iWon + (m_iBet * 100); des = "Four of a kind! x100"; } break;
            case CardController.PayOut.fullHouse: { m_iWon = m_iWon + (m_iBet * 50); m_iLastWon = m_iBet * 50; des = "Full house! x50"; } break;
            case CardController.PayOut.flush: { m_iWon = m_iWon + (m_iBet * 20); m_iLastWon = m_iBet * 20; des = "Flush! x20"; } break;
            case CardController.PayOut.straight: { m_iLastWon = m_iBet * 10; m_iWon = m_iWon + (m_iBet * 10); des = "Straight! x10"; } break;
            case CardController.PayOut.threeOfKind: { m_iLastWon = m_iBet * 5; m_iWon = m_iWon + (m_iBet * 5); des = "Three of a kind! x5"; } break;
            case CardController.PayOut.twoPair: { m_iLastWon = m_iBet * 3; m_iWon = m_iWon + (m_iBet * 3); des = "Two pair! x3"; } break;
            case CardController.PayOut.twoSimilar: { m_iWon = m_iWon + (m_iBet * 2); m_iLastWon = m_iBet * 2; des = "Jack or above pair! x2"; } break;
            case CardController.PayOut.Lost: { m_iWon -= m_iBet; m_iLastWon = 0; des = "You lost..."; } break;
        }

        // Counts how often each outcome occurs, Lost included, under the PayOut member name as
        // key.
        PlayerPrefs.SetInt(string.Empty + payout.ToString(), PlayerPrefs.GetInt(string.Empty + payout.ToString(), 0) + 1);
        // A loss resets the win streak, lengthens the losing streak, raises the longest losing
        // streak when it is beaten, and takes the bet from credits.
        if (payout == CardController.PayOut.Lost)
        {
            m_pLose.SetActive(true);
            PlayerPrefs.SetInt(WINSTREAK_COUNT, 0);
            PlayerPrefs.SetInt(LOSESTREAK_COUNT, PlayerPrefs.GetInt(LOSESTREAK_COUNT, 0) + 1);
            if (PlayerPrefs.GetInt(LOSESTREAK_COUNT, 0) > PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.LONGEST_LOSING_STREAK, 0))
            {
                PlayerPrefs.SetInt(string.Empty + STATISTIC_NUM.LONGEST_LOSING_STREAK, PlayerPrefs.GetInt(LOSESTREAK_COUNT, 0));
            }
            UIManager.PlaySound(UIManager.SoundEnum.LOSE);
            m_iCredits -= m_iBet;
            Prime31.Chartboost.showInterstitial("Startup");
        }
        else
        {
            // Because Save has not yet stored the new total, m_iWon minus the saved "won" is
            // exactly this hand's payout, e.g. bet 5 on a flush gives 100.
            PlayerPrefs.SetInt(string.Empty + STATISTIC_NUM.TOTAL_WINNINGS, PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.TOTAL_WINNINGS, 0) + (m_iWon - PlayerPrefs.GetInt("won",0)));
            PlayerPrefs.SetInt(string.Empty + STATISTIC_NUM.WINING_HANDS, PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.WINING_HANDS, 0) + 1);
            // Stored for double up, where CardInfo doubles this amount when the player picks the
            // higher card.
            PlayerPrefs.SetInt(LASTWIN_AMNT, m_iWon - PlayerPrefs.GetInt("won", 0));
            PlayerPrefs.SetInt(LOSESTREAK_COUNT, 0);
            PlayerPrefs.SetInt(WINSTREAK_COUNT, PlayerPrefs.GetInt(WINSTREAK_COUNT, 0) + 1);
            if (PlayerPrefs.GetInt(WINSTREAK_COUNT, 0) > PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.LONGEST_WIN_STREAK, 0))
            {
                PlayerPrefs.SetInt(string.Empty + STATISTIC_NUM.LONGEST_WIN_STREAK, PlayerPrefs.GetInt(WINSTREAK_COUNT, 0));
            }
            UIManager.PlaySound(UIManager.SoundEnum.WIN);
            m_ptxtMsg.text = des + "\n" + (m_iWon - PlayerPrefs.GetInt("won", 0)) + "$ Winning hand!!!";
            m_pWin.SetActive(true);
        }

        // Reveals the dealt cards through the CardController instance, which CardController.Start
        // must have set.
        CardController.m_Obj.showCards();
        if (payout == CardController.PayOut.Lost)
        {
            PlayerPrefs.SetInt(string.Empty + STATISTIC_NUM.PROFIT, PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.PROFIT, 0) - m_iBet);
        }
        else
        {
            // Profit gains the payout minus the stake, e.g. bet 5 on a flush adds 100 - 5 = 95,
            // while a loss subtracts the bet.
            PlayerPrefs.SetInt(string.Empty + STATISTIC_NUM.PROFIT, PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.PROFIT, 0) + (Mathf.Abs(m_iWon - PlayerPrefs.GetInt("won", 0)) - m_iBet));
        }

        PlayerPrefs.SetInt(string.Empty + STATISTIC_NUM.HANDS_PLAYED, PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.HANDS_PLAYED, 0) + 1);
        // Integer division truncates the percentage, e.g. 3 wins over 7 hands gives 300 / 7 = 42;
        // HANDS_PLAYED was just incremented, so the divisor is at least 1.
        int _winper = PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.WINING_HANDS) * 100;
        int _winplayed = PlayerPrefs.GetInt(string.Empty + STATISTIC_NUM.HANDS_PLAYED, 1);
        int _per = _winper / _winplayed;
        PlayerPrefs.SetInt(string.Empty + STATISTIC_NUM.WIN_PER, _per);
        // Must stay last: the gain computations above read the previous "won" value that Save
        // overwrites.
        Save();
    }

    /// <summary>
    /// Loads statistics data.
    /// </summary>
    public void statistics_Load()
    {
        // Assumes m_txtStatisticScore holds at least one label per statistic, indexed in enum
        // order.
        for(int i = 0; i < (int)STATISTIC_NUM.MAX; i++)
        {
            m_txtStatisticScore[i].text = string.Empty + PlayerPrefs.GetInt(string.Empty + (STATISTIC_NUM)i, 0);
            if(i == (int)STATISTIC_NUM.WIN_PER)
            {
                m_txtStatisticScore[i].text = m_txtStatisticScore[i].text + "%";
            }

            // Money statistics get a dollar prefix after WIN_PER has already taken its percent
            // suffix, so each label gets at most one of the two.
            if (i == (int)STATISTIC_NUM.TOTAL_WAGERED || i == (int)STATISTIC_NUM.TOTAL_WINNINGS || i == (int)STATISTIC_NUM.PROFIT)
                m_txtStatisticScore[i].text = "$" + m_txtStatisticScore[i].text;
        }
    }

    /// <summary>
    /// Clears an statistics record.
    /// </summary>
    /// <param name="obj">Remove object</param>
    public void statistics_Clear(GameObject obj)
    {
        // Zeroes every statistic key and both current streaks, but leaves the per-outcome counts,
        // unlocked images, won and credits untouched.
        for (int i = 0; i < (int)STATISTIC_NUM.MAX; i++)
        {
            PlayerPrefs.SetInt(string.Empty + (STATISTIC_NUM)i, 0);
        }
        PlayerPrefs.SetInt(WINSTREAK_COUNT, 0);
        PlayerPrefs.SetInt(LOSESTREAK_COUNT, 0);
        obj.SetActive(false);
        statistics_Load();
    }

    /// <summary>
    /// Resets money-related figures, both current streaks and the balance to 100 credits, but keeps
    /// hands played, winning hands, win percentage and the longest streaks; Save persists the new
    /// won and credits.
    /// </summary>
    public void resetStatisticsScore(GameObject obj)
    {
        PlayerPrefs.SetInt(WINSTREAK_COUNT, 0);
        PlayerPrefs.SetInt(LOSESTREAK_COUNT, 0);
        PlayerPrefs.SetInt(STATISTIC_NUM.TOTAL_WAGERED.ToString(), 0);
        PlayerPrefs.SetInt(STATISTIC_NUM.TOTAL_WINNINGS.ToString(), 0);
        PlayerPrefs.SetInt(STATISTIC_NUM.PROFIT.ToString(), 0);
        m_iWon = 0;
        m_iCredits = 100;
        Save();
        obj.SetActive(false);
        statistics_Load();
    }
}
