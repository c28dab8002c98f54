/*
 * Plays the computer side by reacting to the Manager's turn, phase, draw and discard events,
 * keeping a list of card data as its hand. Each phase change starts a coroutine. On the player's
 * turn the coroutine does nothing. In the draw phase it draws. In both main phases it casts
 * affordable Spell and Energy cards one at a time. In every other case it then asks the Manager to
 * advance the phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    /// <summary>
    /// Card data only; the computer's hand has no card objects until a card is cast.
    /// </summary>
    public IList<Card> Cards = new List<Card>();
    public GameObject CardPrefab;
    Manager.Turn m_CurrentTurn;
    ManaManager m_ManaManager;

    void OnTurnChanged(Manager.Turn newTurn)
    {
        Debug.Log($"AI: Changing Turn: {newTurn.ToString()}");
        m_CurrentTurn = newTurn;
    }

    IEnumerator PhaseChange(Manager.Phases newPhase)
    {
        // The Manager raises the phase event before storing the new phase, so the pause lets that
        // value settle before DrawCard and ChangePhase read it again.
        yield return new WaitForSeconds(0.4f);

        if (m_CurrentTurn == Manager.Turn.PlayerTurn)
        {
            Debug.Log($"AI: Changing Phase: Not My Turn");
            yield break;
        }

        Debug.Log($"AI: New Phase {newPhase.ToString()}");


        if (newPhase == Manager.Phases.DrawPhase)
        {
            FindObjectOfType<Manager>().DrawCard();
            Debug.Log($"AI: Drawing Card");
            // DrawCard already advances the phase itself, so leaving here skips the ChangePhase at
            // the end and avoids moving two phases at once.
            yield break;
        }
        else if(newPhase == Manager.Phases.MainPhase1 ||
                newPhase == Manager.Phases.MainPhase2)
        {
            Debug.Log($"AI: Main Phase");
            // Each pass casts at most one card. The loop ends when the hand is empty or a full
            // pass finds nothing castable, for example when every card's Level is above current
            // computer mana.
            while(true)
            {
                if(Cards.Count == 0)
                {
                    Debug.Log($"AI: No Cards");
                    break;
                }

                int nMoves = 0;
                List<Card> CardsToRemove = new List<Card>();

                foreach(var c in Cards)
                {
                    if(c.Level > m_ManaManager.GetMana(Manager.Turn.ComputerTurn))
                    {
                        continue;
                    }

                    if(c.Type == Card.CardType.Spell || c.Type == Card.CardType.Energy)
                    {
                        nMoves++;

                        Debug.Log($"AI: Casting {c.Name}");
                        var card = Instantiate(CardPrefab, transform);
                        card.GetComponent<CardProperties>().Card = c;
                        card.GetComponent<DraggableCard>().DoSummon();
                        // Removal waits until after the foreach, since removing from Cards while
                        // enumerating it would break the iteration.
                        CardsToRemove.Add(c);
                        yield return new WaitForSeconds(0.9f);
                        break;
                    }
                }

                foreach(var x in CardsToRemove)
                {
                    Cards.Remove(x);
                }

                if(nMoves == 0)
                {
                    Debug.Log($"AI: No Moves");
                    break;
                }
            }

        }

        Debug.Log($"AI: Done Phase. Changing...");
        FindObjectOfType<Manager>().ChangePhase();
    }

    void OnPhaseChanged(Manager.Phases newPhase)
    {
        StartCoroutine(PhaseChange(newPhase));
    }


    void OnCardDrawn(Manager.Turn player, Card card)
    {
        if(player == Manager.Turn.PlayerTurn) // Stop Right Now
        {
            Debug.Log($"AI: Player Card Drawn");
            return;
        }

        Debug.Log($"AI: Computer Card Drawn: {card.Name}");
        Cards.Add(card);
    }

    void OnForceDiscard(Manager.Turn target, int number)
    {
        if(target == Manager.Turn.ComputerTurn)
        {
            if(number == -1)
            {
                Cards.Clear();
                return;
            }

            // Caps the count at the hand size, so a request for 2 with one card left removes just
            // that card.
            int max = number > Cards.Count ? Cards.Count : number;

            for(int x = 0; x < max; x++)
            {
                Cards.RemoveAt(Random.Range(0, Cards.Count));
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        m_ManaManager = FindObjectOfType<ManaManager>();
        FindObjectOfType<Manager>().OnTurnChanged += OnTurnChanged;
        FindObjectOfType<Manager>().OnPhaseChanged += OnPhaseChanged;
        FindObjectOfType<Manager>().OnCardDrawn += OnCardDrawn;
        FindObjectOfType<Manager>().OnForceDiscard += OnForceDiscard;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
