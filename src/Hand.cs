/*
 * Shows one side's hand as card objects under this transform, adding a card for each draw event on
 * that side and destroying cards on forced discards.
 */
using UnityEngine;

public class Hand : MonoBehaviour
{
    public Manager.Turn Turn;
    public GameObject CardPrefab;

    void OnCardDrawn(Manager.Turn turn, Card card) 
    {
        if(turn != Turn)
        {  
            return;
        }


        GameObject tempCard = Instantiate(CardPrefab, transform);
        Debug.Log($"Player Card Drawn: {card.Name}");
        tempCard.GetComponent<CardProperties>().Card = card;

        // A hand holds seven cards; the eighth new card pushes out the oldest, first child.
        if(transform.childCount > 7)
        {
            Destroy(transform.GetChild(0).gameObject);
        }

    }

  

    void OnForceDiscard(Manager.Turn target, int number)
    {
        if(target == Turn) // For this hand's side
        {
            if(number == -1)
            {
                for(var x = 0; x < transform.childCount; x++)
                {
                    Destroy(transform.GetChild(x).gameObject);
                }

                return;
            }


            int max = number > transform.childCount ? transform.childCount : number;

            for(int x = 0; x < max; x++)
            {
                // Destroy only takes effect at end of frame, so childCount does not drop; moving
                // each pick to the end and shrinking the range by x keeps it from being picked
                // again.
                Transform discarded = transform.GetChild(Random.Range(0, transform.childCount - x));
                discarded.SetAsLastSibling();
                Destroy(discarded.gameObject);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        FindObjectOfType<Manager>().OnCardDrawn += OnCardDrawn;
        FindObjectOfType<Manager>().OnForceDiscard += OnForceDiscard;
    }
}
