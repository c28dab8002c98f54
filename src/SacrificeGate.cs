/*
 * Spell that shakes the card, plays its sound and, 0.3 seconds later, destroys every child of the
 * objects named Enemy Battlefield and Battlefield.
 */
using static Manager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SacrificeGate : ScriptedCard
{

    public AudioClip Sound;


public override void OnCast(Turn By)
    {
        base.OnCast(By);

        ShakeCard();
        GetComponent<AudioSource>().PlayOneShot(Sound);
        StartCoroutine(DestroyAll(GameObject.Find("Enemy Battlefield").transform));
        StartCoroutine(DestroyAll(GameObject.Find("Battlefield").transform));
        return;
    }

    IEnumerator DestroyAll(Transform target)
    {
        yield return new WaitForSeconds(0.3f);
        // Destroy takes effect at the end of the frame, so childCount and the indexes stay fixed
        // while the loop runs, and every child is reached.
        for (int x = 0; x < target.childCount; x++)
        {
            Destroy(target.GetChild(x).gameObject);
            

        }
    }

    public void ShakeCard()
    {
        transform.parent.gameObject.GetComponent<Animator>().SetTrigger("Shake");
    }

}
