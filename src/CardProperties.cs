/*
 * Holds the Card shown by a UI card and copies its sprite into CardImage each time Card is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardProperties : MonoBehaviour
{
    public Image CardImage;
    public Card InitialCard;


    private Card card;
    public Card Card
    {
        get
        {
            return card;
        }
        set
        {
            card = value;
            UpdateCard();
        }
    }

    public void UpdateCard()
    {
        CardImage.sprite = Card.CardImage;
    }

    void Start()
    {
        // InitialCard is applied only if nothing set Card before Start, so a card assigned at
        // spawn is kept.
        if(InitialCard != null && card == null)
        {
            Card = InitialCard;
        }
    }


}
