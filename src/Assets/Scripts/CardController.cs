using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Controls card functionalities.
/// </summary>
public class CardController : MonoBehaviour {
    /// <summary>
    /// Card images.
    /// </summary>
    Sprite[] images;

    /// <summary>
    /// List of card info.
    /// </summary>
    List<CardInfo> cards;

    /// <summary>
    /// List of temporary card info.
    /// </summary>
    List<CardInfo> _temp;

    /// <summary>
    /// Taskbar label text.
    /// </summary>
    public Text m_txtTaskbar;

    /// <summary>
    /// Double up label text.
    /// </summary>
    public Text s_DoubleUpText;

    /// <summary>
    /// Score reference
    /// </summary>
    public Score m_score;
    public enum PLAYSTATE_ENUM
    {
        RND_SHUFFLE = 0,
        RESULT_CHECK,
        DOUBLE_UP,
        TAB_DECK,
        DOUBLEUP_RESULT_CHECK
    }

    /// <summary>
    /// Current state of the game.
    /// </summary>
    public PLAYSTATE_ENUM m_eGameState;

    /// <summary>
    /// Deck gameobject.
    /// </summary>
    public GameObject m_tabTheDeck;

    /// <summary>
    /// Images to be displayed during double up win.
    /// </summary>
    public Sprite[] m_winImage;

    /// <summary>
    /// Double up win GameObject to be displayed.
    /// </summary>
    public GameObject m_pDoubleupWin;

    /// <summary>
    /// Double up lose GameObject to be displayed.
    /// </summary>
    public GameObject m_pDoubleupLose;

    /// <summary>
    /// Current CardController instance.
    /// </summary>
    public static CardController m_Obj;

    /// <summary>
    /// Deck of cards GameObject.
    /// </summary>
    public GameObject[] deckCards;

    /// <summary>
    /// User's cards GameObjects.
    /// </summary>
    public GameObject[] userCards;

    /// <summary>
    /// Checks if user won royal flush.
    /// </summary>
    private bool royalFlush;

    /// <summary>
    /// Checks if user won straight flush.
    /// </summary>
    private bool straightFlush;

    /// <summary>
    /// Checks if user won four of kind.
    /// </summary>
    private bool fourOfKind;

    /// <summary>
    /// Checks if user won full house.
    /// </summary>
    private bool fullHouse;

    /// <summary>
    /// Checks if user won flush.
    /// </summary>
    private bool flush;

    /// <summary>
    /// Checks if user won straight.
    /// </summary>
    private bool straight;

    /// <summary>
    /// Checks if user won three of kind.
    /// </summary>
    private bool threeOfKind;

    /// <summary>
    /// Checks if user won two pair.
    /// </summary>
    private bool twoPair;

    /// <summary>
    /// Checks if user won two card.
    /// </summary>
    private bool twoSimilar;

    /// <summary>
    /// Different card types.
    /// </summary>
    public enum PayOut
    {
        royalFlush = 0,
        straightFlush,
        fourOfKind,
        fullHouse,
        flush,
        straight,
        threeOfKind,
        twoPair,
        twoSimilar,
        Lost,
        max
    };

    /// <summary>
    /// Inits class.
    /// </summary>
    void Start()
    {
        // Reference script instance.
        m_Obj = this;
        
        // Initialize instances
        cards = new List<CardInfo>();
        _temp = new List<CardInfo>();

        // Load all card images.
        images = Resources.LoadAll<Sprite>("newcards/");
        // Each sprite name ends in a suit letter followed by a rank letter. An unknown suit letter
        // leaves the card as a Club.
        for (int i = 0; i < images.Length; i++)
        {
            var name = images[i].name;

            // Split by card type and number
            var shape = name.Substring(name.Length - 2, 1);
            // From here on, name holds only the rank character, and that character becomes the
            // card's label. Since only one character is read, ten must be written as "t". Digits 2
            // to 9 go through Convert.ToInt32, and any other character throws a FormatException.
            name = name.Substring(name.Length - 1, 1);
            CardInfo.Shape _shape = CardInfo.Shape.Club;
            switch (shape)
            {
                case "c":   _shape = CardInfo.Shape.Club; break;
                case "d":   _shape = CardInfo.Shape.Diamond; break;
                case "s":   _shape = CardInfo.Shape.Spades; break;
                case "h":   _shape = CardInfo.Shape.Heart; break;
            }

            int number = 0;
            switch (name)
            {
                // Ace is stored as 14 so that it outranks king, which means ranks run from 2 to
                // 14. That range is why the rank buckets are sized 15.
                case "a":   number = 14; break;
                case "j":   number = 11; break;
                case "k":   number = 13; break;
                case "q":   number = 12; break;
                case "t":   number = 10; break;
                default:    number = System.Convert.ToInt32(name); break;
            }

            // let card info this cards data
            CardInfo temp = new CardInfo(_shape, number, name, images[i]);
            cards.Add(temp);
        }

        // This is the starting state, so the first tap on the deck deals a fresh hand.
        m_eGameState = PLAYSTATE_ENUM.RND_SHUFFLE;
        m_tabTheDeck.SetActive(true);
        m_txtTaskbar.text = "Tap the deck to deal.";
    }

    /// <summary>
    /// Sets cards to default.
    /// </summary>
    public void setDafaultCards()
    {
        m_tabTheDeck.SetActive(true);
        m_txtTaskbar.text = "Tap the deck to deal.";
		m_eGameState = PLAYSTATE_ENUM.RND_SHUFFLE;
    }

    /// <summary>
    /// Show all cards.
    /// </summary>
    public void showCards()
    {
        for (int i = 0; i < 5; i++)
        {
            // Turns all five cards face up using the sprites stored on them. This is needed after
            // a draw, where the redrawn cards only had their data changed.
            deckCards[i].GetComponent<Image>().sprite = deckCards[i].GetComponent<CardInfo>().sprite;
        }
    }

    /// <summary>
    /// Randomly generates card.
    /// </summary>
    public void generateRandomCards()
    {
        UIManager.PlaySound(UIManager.SoundEnum.SHUFFLE);
        // Counts cards per rank, indexed by cardNumber from 0 to 14.
        int[] _bucket = new int[15];
        int _rnd = 0;
        switch (m_eGameState)
        {
            case PLAYSTATE_ENUM.RND_SHUFFLE:
                m_tabTheDeck.SetActive(false);
                m_txtTaskbar.text = "Choose the cards to discard then tap the deck to draw.";
                
                // The remaining deck is rebuilt from the full card list. Dealt cards are removed
                // from it, so a hand never holds the same card twice and a later draw cannot
                // repeat one.
                _temp.Clear();
                _temp.AddRange(cards);
                for(int i = 0; i < 5; i++)
                {
                    // Random.Range with ints excludes the upper bound, so _rnd is below Count
                    // whenever the deck is non-empty.
                    _rnd = Random.Range(0, _temp.Count);
                    if (_rnd < _temp.Count)
                    {
                        deckCards[i].GetComponent<CardInfo>().updateCardInfo(_temp[_rnd]);
                        deckCards[i].GetComponent<Image>().sprite = _temp[_rnd].sprite;
                        _temp.RemoveAt(_rnd);
                    }
                }
                // The next tap on the deck runs the draw-and-score branch against what is left in
                // _temp.
                m_eGameState = PLAYSTATE_ENUM.RESULT_CHECK;
                break;
            case PLAYSTATE_ENUM.RESULT_CHECK:
                {

                    // generate random numbers to open cards
                    for (int i = 0; i < 5; i++)
                    {
                        CardInfo info = deckCards[i].GetComponent<CardInfo>();
                        // A card that is closed at this point was marked for discard by
                        // onCardClick. It is replaced from the same reduced deck, and
                        // updateCardInfo reopens it, so all five cards are open afterwards.
                        if (!info.isOpen)
                        {
                            _rnd = Random.Range(0, _temp.Count);

                            deckCards[i].GetComponent<CardInfo>().updateCardInfo(_temp[_rnd]);
                            _temp.RemoveAt(_rnd);
                        }
                    }

                    // add open cards to a list
                    List<CardInfo> _openCards = new List<CardInfo>();
                    for (int i = 0; i < 5; i++)
                    {
                        CardInfo info = deckCards[i].GetComponent<CardInfo>();
                        if (info.isOpen)
                        {
                            _openCards.Add(info);
                        }
                    }

                    if (_openCards.Count > 0)
                    {
                        // check which type of playable cards
                        for (int i = 0; i < _openCards.Count; i++)
                        {
                            // Rank counts are filled in before validation, which reads them to
                            // find pairs, sets and straights.
                            _bucket[_openCards[i].cardNumber]++;
                        }
                        m_score.calculateScore(validation(_bucket, _openCards));
                    }
                    else
                    {
                        m_score.calculateScore(validation(_bucket, _openCards));
                    }
                }break;
            case PLAYSTATE_ENUM.DOUBLE_UP:
                {
                    // Double up: slot 0 holds the dealer's card, and slots 1 to 4 are dealt face
                    // down.
                    m_txtTaskbar.text = "Pick a higher card than the dealer's";
                    int _rand = 0;
                    int _higherIndex = 0;
                    _temp.Clear();
                    _temp.AddRange(cards);

                    for (int i = 0; i < 5; i++)
                    {
                        _rand = Random.Range(0, _temp.Count);
                        if (_rand < _temp.Count)
                        {
                            deckCards[i].GetComponent<CardInfo>().updateCardInfo(_temp[_rand]);
                            if (i == 0)
                            {
                                // The dealer's card is redrawn until its rank is 10 or lower, so a
                                // higher card always exists in the deck.
                                if (_temp[_rand].cardNumber > 10)
                                {
                                    _rand = Random.Range(0, _temp.Count);
                                    while (_temp[_rand].cardNumber > 10)
                                    {
                                        _rand = Random.Range(0, _temp.Count);
                                    }
                                }
                                deckCards[i].GetComponent<Image>().sprite = _temp[_rand].sprite;
                                deckCards[i].GetComponent<CardInfo>().updateCardInfo(_temp[_rand]);
                            }
                            else
                            {
                                deckCards[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("default");
                                deckCards[i].GetComponent<CardInfo>().isOpen = false;
                            }
                            // For slot 0, _rand was redrawn, so this removes the dealer's final
                            // card rather than the first one drawn.
                            _temp.RemoveAt(_rand);
                        }
                    }

                    // Finds the first card left in the deck ranked jack or higher. Only 5 cards
                    // have been removed from a deck holding 16 such cards, so the loop always
                    // finds one.
                    while (_temp[_higherIndex].cardNumber < 11)
                    {
                        _higherIndex++;
                    }

                    // Plants the higher card face down in slot 1, 2 or 3, so at least one pick
                    // beats the dealer.
                    CardInfo _higher = deckCards[Random.Range(1, 4)].GetComponent<CardInfo>();
                    _higher.updateCardInfo(_temp[_higherIndex]);
                    _higher.isOpen = false;

                    // onCardClick resolves the player's pick only while in this state.
                    m_eGameState = PLAYSTATE_ENUM.DOUBLEUP_RESULT_CHECK;
                }break;
            case PLAYSTATE_ENUM.DOUBLEUP_RESULT_CHECK:
                {
                } break;
        }
    }

    /// <summary>
    /// Checks which type of cards in given cards.
    /// </summary>
    /// <param name="_bucket">Bucket info to check</param>
    /// <param name="hand">List of card info</param>
    /// <returns>Card type</returns>
    PayOut validation(int[] _bucket, List<CardInfo> hand)
    {
        // Checks run from the highest payout down, and the first match wins. This branch needs
        // exactly one card of each rank from 10 to ace. With one suit it is a royal flush,
        // otherwise a straight.
        if (hand.Count == 5 && isSet(_bucket[10]) && isSet(_bucket[11]) && isSet(_bucket[12]) && isSet(_bucket[13]) && isSet(_bucket[14]))
        {
            if (hand[0].shape == hand[1].shape && hand[0].shape == hand[2].shape && hand[0].shape == hand[3].shape && hand[0].shape == hand[4].shape)
            {
                return PayOut.royalFlush;
            }
            else
            {
                return PayOut.straight;
            }
        }
        else if (hand.Count == 5 && isSequence(_bucket, hand))
        {
            if (isColoredSequence(hand))
            {
                return PayOut.straightFlush;
            }
            else
            {
                return PayOut.straight;
            }
        }
        else if (similarCardsCount(_bucket, hand) == 4)
        {
            return PayOut.fourOfKind;
        }
        else if (hand.Count == 5 && fullHouses(_bucket, hand))
        {
            return PayOut.fullHouse;
        }
        else if (hand.Count == 5 && isColoredSequence(hand))
        {
            return PayOut.flush;
        }
        else if (hand.Count >= 4 && twoPairs(_bucket, hand))
        {
            return PayOut.twoPair;
        }
        else
        {
            // A pair scores only when it is jacks or better. For example, a pair of 7s gives 0
            // here, which results in Lost.
            int _count = similarCardsCount(_bucket, hand);
            if (_count != 0)
            {
                switch (_count)
                {
                    case 4: return PayOut.fourOfKind;
                    case 2: return PayOut.twoSimilar;
                    case 3: return PayOut.threeOfKind;
                }
            }
            return PayOut.Lost;
        }
    }

    /// <summary>
    /// Checks if given index is set.
    /// </summary>
    /// <param name="i">INdex to check</param>
    /// <returns>True, if set.</returns>
    bool isSet(int i)
    {
        // True only for exactly one card of that rank; zero or two both fail.
        return i == 1;
    }

    /// <summary>
    /// Checks if given cards is sequential.
    /// </summary>
    /// <param name="_bucket">Bucket info to check</param>
    /// <param name="hand">List of card info</param>
    /// <returns>True, if sequential</returns>
    bool isSequence(int[] _bucket, List<CardInfo> hand)
    {
        for (int i = 0; i < hand.Count; i++)
        {
            if (hand[i].cardNumber == 14)
            {
                hand[i].cardNumber = 1;
            }
        }

        // sorts in ascending format
        hand.Sort(new sort());

        // Reads hand[0], so callers must pass a non-empty hand. validation passes only 5 cards.
        int _prevValue = hand[0].cardNumber;

        for (int i = 1; i < hand.Count; i++)
        {
            // Because the ace is rewritten as 1, A-2-3-4-5 becomes 1,2,3,4,5 and counts as a
            // sequence.
            if (_prevValue + 1 != hand[i].cardNumber)
            {
                for (int j = 0; j < hand.Count; j++)
                {
                    if (hand[j].cardNumber == 1)
                    {
                        hand[j].cardNumber = 14;
                    }
                }
                return false;
            }
            _prevValue = hand[i].cardNumber;
        }
        return true;
    }

    /// <summary>
    /// Checks if cards is colored sequentially.
    /// </summary>
    /// <param name="hand">List of card info</param>
    /// <returns>True, if sequence.</returns>
    bool isColoredSequence(List<CardInfo> hand)
    {
        for (int i = 0; i < 5; i++)
        {
            if (hand[i].shape != hand[0].shape)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Counts the largest group of same-numbered cards; pairs count only for jack or higher.
    /// </summary>
    /// <param name="_bucket">Bucket info to be checked</param>
    /// <param name="hand">List of card info</param>
    /// <returns>4, 3 or 2 for the largest group found, otherwise 0.</returns>
    int similarCardsCount(int[] _bucket, List<CardInfo> hand)
    {
        int _count = 0;
        for (int i = 0; i < hand.Count; i++)
        {
            // Group sizes come from the buckets. A count of 4 overrides everything else, and a 3
            // is never replaced by a pair.
            if (_bucket[hand[i].cardNumber] == 4)
            {
                _count = 4;
            }
            else if (_bucket[hand[i].cardNumber] == 3 && _count < 4)
            {
                _count = 3;
            }
            else if (_bucket[hand[i].cardNumber] == 2 && _count < 3 && hand[i].cardNumber > 10)
            {
                _count = 2;
            }
        }
        return _count;
    }

    // Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Checks if cards are in full house.
    /// </summary>
    /// <param name="_bucket">Bucket index to be checked</param>
    /// <param name="hand">List of card info</param>
    /// <returns>True, if full house</returns>
    bool fullHouses(int[] _bucket, List<CardInfo> hand)
    {
        int _countTriples = 0;
        int _countDuples = 0;
        for (int i = 0; i < hand.Count; i++)
        {
            if (_bucket[hand[i].cardNumber] == 3)
            {
                _countTriples = 3;
            }
            else if (_bucket[hand[i].cardNumber] == 2)
            {
                _countDuples = 2;
            }
        }
        // The total is 5 only when one rank appears three times and another appears twice. Here a
        // pair of any rank qualifies.
        return (_countTriples + _countDuples == 5);
    }

    /// <summary>
    /// Checks if cards are in two pair.
    /// </summary>
    /// <param name="_bucket">Bucket index to be checked</param>
    /// <param name="hand">List of card info</param>
    /// <returns>True, if two pair</returns>
    bool twoPairs(int[] _bucket, List<CardInfo> hand)
    {
        int _dCount = 0;
        // Scans all 15 rank buckets, so the pair ranks are not restricted.
        for (int i = 0; i < _bucket.Length; i++)
        {
            if (_bucket[i] == 2)
            {
                _dCount++;
            }
        }
        return (_dCount == 2);
    }

    /// <summary>
    /// Sorts list of card info.
    /// </summary>
    class sort : IComparer<CardInfo>
    {
        #region IComparer<CardInfo> Members

        /// <summary>
        /// Compare 2 list values - in ascending order.
        /// </summary>
        /// <param name="c1">Compared object</param>
        /// <param name="c2">Compared object</param>
        /// <returns>Comparision order</returns>
        int IComparer<CardInfo>.Compare(CardInfo c1, CardInfo c2)
        {
            int val1 = c1.cardNumber;
            int val2 = c2.cardNumber;
            // Sorts ascending by cardNumber. An ace rewritten as 1 sorts first.
            return val1.CompareTo(val2);
        }
 
        #endregion // IComparer<T> Members
    }

    /// <summary>
    /// Event to be called when user pressed double up win button.
    /// </summary>
    public void win_OK()
    {
        // The state must be set before the call so that generateRandomCards runs the double-up
        // branch.
        m_eGameState = PLAYSTATE_ENUM.DOUBLE_UP;
        generateRandomCards();
    }

    /// <summary>
    /// Cancels double up game mode and reverts to original.
    /// </summary>
    public void win_Cancel()
	{
		setDafaultCards ();
	}
}
