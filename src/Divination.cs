/*
 * Spell that shakes the card, plays its sound and draws two random cards from Cards for the caster
 * through Manager.OnCardDrawn. The draws happen at about 0.1 and 0.4 seconds, well before the card
 * object is destroyed at 1.2 seconds.
 */
using static Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class Divination : ScriptedCard
{

    public AudioClip Sound;
    public CardDatabase Cards;

    public delegate void CardDrawnEvent(Turn player, Card card);
    public CardDrawnEvent OnCardDrawn;

    public GameObject CardPrefab;

    public override void OnCast(Turn By)
    {
        base.OnCast(By);

        ShakeCard();
        GetComponent<AudioSource>().PlayOneShot(Sound);
        StartCoroutine(DrawTwo(By));

        Destroy(transform.parent.gameObject, 1.2f);
    }

    public void ShakeCard()
    {
        transform.parent.gameObject.GetComponent<Animator>().SetTrigger("Shake");
    }

    IEnumerator DrawTwo(Manager.Turn Player)
    {
        yield return new WaitForSeconds(0.1f);
        for(int i = 0; i < 2; i++)
        {
            // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length
            // - 1; the same card can be drawn twice.
            Card card = Cards.Cards[UnityEngine.Random.Range(0, Cards.Cards.Length)];
            FindObjectOfType<Manager>().OnCardDrawn.Invoke(Player, card);
            yield return new WaitForSeconds(0.3f);
        }
    }
}
