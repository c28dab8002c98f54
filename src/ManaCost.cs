/*
 * Fills in a card's face once, at Start, from the parent's CardProperties: cost on child 1, and
 * attack and defence on children 2 and 3 for Monster cards only.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManaCost : MonoBehaviour
{
    private int mana;
    private int attack;
    private int defence;

    void Start()
    {
        // Relies on the parent's Card being assigned before the first frame, as Hand and EnemyAI
        // do right after Instantiate.
        mana = transform.parent.GetComponent<CardProperties>().Card.Level;
        transform.GetChild(1).GetComponent<Text>().text = mana.ToString();

        if (transform.parent.GetComponent<CardProperties>().Card.Type == Card.CardType.Monster)
        {
            attack = transform.parent.GetComponent<CardProperties>().Card.Attack;
            defence = transform.parent.GetComponent<CardProperties>().Card.Defence;

            transform.GetChild(2).GetComponent<Text>().text = attack.ToString();
            transform.GetChild(3).GetComponent<Text>().text = defence.ToString();
        }
        else
        {
            // Only Monster cards show attack and defence.
            transform.GetChild(2).GetComponent<Text>().enabled = false;
            transform.GetChild(3).GetComponent<Text>().enabled = false;
        }
    }
}
