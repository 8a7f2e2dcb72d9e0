using UnityEngine;
using UnityEngine.UI;
using Prime31;

/// <summary>
/// Holds card info and current status of card.
/// </summary>
public class CardInfo : MonoBehaviour {
    /// <summary>
    /// Card types.
    /// </summary>
    public enum Shape
    {
        Spades = 0,
        Club,
        Diamond,
        Heart
    }
    
    /// <summary>
    /// Current type of card
    /// </summary>
    public Shape shape;

    /// <summary>
    /// Current card's number.
    /// </summary>
    public int cardNumber;

    /// <summary>
    /// Current card's image.
    /// </summary>
    public Sprite sprite;

    /// <summary>
    /// Checks if current card is flipped.
    /// </summary>
    public bool isOpen;

    /// <summary>
    /// Current card's label.
    /// </summary>
    public string names = string.Empty;

    /// <summary>
    /// Inits class.
    /// </summary>
    /// <param name="shape">Card's type</param>
    /// <param name="cardNumber">Card's number</param>
    /// <param name="name">Card's label</param>
    /// <param name="sprite">Card's image</param>
    public CardInfo(Shape shape, int cardNumber, string name, Sprite sprite)
    {
        this.shape = shape;
        this.cardNumber = cardNumber;
        names = name;
        this.sprite = sprite;
    }

    /// <summary>
    /// Populates card info.
    /// </summary>
    /// <param name="crd">Card info to copy</param>
    public void updateCardInfo(CardInfo crd)
    {
        // Copying a card in always marks it open. Every dealt card therefore starts face up,
        // including the double-up slots that the caller closes afterwards.
        isOpen = true;
        shape = crd.shape;
        cardNumber = crd.cardNumber;
        names = crd.names;
        sprite = crd.sprite;
    }

    /// <summary>
    /// Updates card status.
    /// </summary>
    public void onCardClick()
    {
        UIManager.PlaySound(UIManager.SoundEnum.CARD_DRAW);
        // Clicking toggles the card. In the draw phase a closed card is one that will be replaced;
        // reopening it shows its stored sprite again.
        if (isOpen)
        {
            isOpen = false;
			GetComponent<Image> ().sprite = Resources.Load<Sprite>("default");
        }
        else
        {
            isOpen = true;
            GetComponent<Image> ().sprite = sprite;

            // check if flipped card is in double up mode
			if (CardController.m_Obj.m_eGameState == CardController.PLAYSTATE_ENUM.DOUBLEUP_RESULT_CHECK)
			{
                // Only a strictly higher rank wins, so a tie loses. Ace (14) beats every dealer
                // card, since the dealer's card is at most 10.
                if (cardNumber > CardController.m_Obj.deckCards[0].GetComponent<CardInfo>().cardNumber)
                {
                    UIManager.PlaySound(UIManager.SoundEnum.WIN);
                    CardController.m_Obj.m_pDoubleupWin.SetActive(true);
                    // Doubles the last win saved by Score.calculateScore. For example, a last win
                    // of 10 pays 20.
                    int won = PlayerPrefs.GetInt(Score.LASTWIN_AMNT, 0) * 2;
                    CardController.m_Obj.s_DoubleUpText.text = "You win " + won + "$";
                    // The stored default is 1, so the first double-up win raises the unlocked
                    // count to 2.
                    PlayerPrefs.SetInt(Score.UNLOCKED_IMAGES, PlayerPrefs.GetInt(Score.UNLOCKED_IMAGES, 1) + 1);
                    CardController.m_Obj.m_score.m_iCredits += won;
                    CardController.m_Obj.m_score.m_iWon += won - CardController.m_Obj.m_score.m_iBet;
                    CardController.m_Obj.m_score.m_iLastWon *= 2;

                }
                else
                {
                    Chartboost.showInterstitial("Startup");
                    // Decreases only while the count is above 1, so this step never takes it below
                    // 1.
                    if (PlayerPrefs.GetInt(Score.UNLOCKED_IMAGES, 0) > 1)
                    {
                        PlayerPrefs.SetInt(Score.UNLOCKED_IMAGES, PlayerPrefs.GetInt(Score.UNLOCKED_IMAGES, 0) - 1);
                    }
                    CardController.m_Obj.m_score.m_iCredits -= CardController.m_Obj.m_score.m_iBet;
                    CardController.m_Obj.m_score.m_iWon -= CardController.m_Obj.m_score.m_iBet;
                    CardController.m_Obj.m_score.m_iLastWon = 0;

                    UIManager.PlaySound(UIManager.SoundEnum.LOSE);
                    CardController.m_Obj.m_pDoubleupLose.SetActive(true);
                }
                // Reveals all five cards, including the planted higher card.
                CardController.m_Obj.showCards();
				CardController.m_Obj.m_score.Save();
            }
        }
    }
}
