/*
 * Card effect that, on cast, shakes the card, plays its sound, and draws four random cards for the
 * caster by raising the Manager's draw event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TimeWarp : ScriptedCard
{
    public delegate void CardDrawnEvent(Manager.Turn player, Card card);

    public AudioClip Sound;
    public CardDatabase Cards;
    public CardDrawnEvent OnCardDrawn;
    public GameObject CardPrefab;

    public override void OnCast(Manager.Turn By)
    {
        base.OnCast(By);

        ShakeCard();

        GetComponent<AudioSource>().PlayOneShot(Sound);

        StartCoroutine(DrawFour(By));

        // The coroutine runs on this object, so it stops when the parent is destroyed; draws land
        // at 0.1, 0.4, 0.7 and 1.0 seconds, all before the 1.2 second removal.
        Destroy(transform.parent.gameObject, 1.2f);
    }

    public void ShakeCard()
    {
        transform.parent.gameObject.GetComponent<Animator>().SetTrigger("Shake");
    }

    IEnumerator DrawFour(Manager.Turn Player)
    {
        yield return new WaitForSeconds(0.1f);

        for( int i = 0; i < 4; i++)
        {

            var card = Cards.Cards[Random.Range(0, Cards.Cards.Length)];
            FindObjectOfType<Manager>().OnCardDrawn.Invoke(Player, card);
            yield return new WaitForSeconds(0.3f);
        }

    }
}
