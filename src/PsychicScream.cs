/*
 * Spell that shakes the card and plays its sound. About 0.2 seconds later it fires
 * Manager.OnForceDiscard for the caster's opponent with -1, and the card is removed after 1.2
 * seconds.
 */
using static Manager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PsychicScream : ScriptedCard
{

    GameObject HandRef;
    int cardsinhand;
    public AudioClip Sound;

    private void Awake()
    {
        // Looks up the scene object named Hand and counts its children when the script is spawned.
        HandRef = GameObject.Find("Hand");
        cardsinhand = HandRef.transform.childCount;
    }

    public override void OnCast(Turn By)
    {
        base.OnCast(By);

        ShakeCard();
        GetComponent<AudioSource>().PlayOneShot(Sound);
        StartCoroutine(DiscardAll(By));

        Destroy(transform.parent.gameObject, 1.2f);
    }

    IEnumerator DiscardAll(Turn By)
    {
        yield return new WaitForSeconds(0.2f);
        Turn Target = By == Turn.PlayerTurn ? Turn.ComputerTurn : Turn.PlayerTurn;
        FindObjectOfType<Manager>().OnForceDiscard.Invoke(Target, -1);
    }

    public void ShakeCard()
    {
        transform.parent.gameObject.GetComponent<Animator>().SetTrigger("Shake");
    }

}
