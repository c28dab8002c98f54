/*
 * Card effect that, on cast, shakes the card, plays its sound, makes the opposing side discard two
 * random cards, and removes the card after 0.6 seconds.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MindRot : ScriptedCard
{
    public AudioClip Sound;
    private GameObject HandRef;
    private int cardsinhand;

    private void Awake()
    {
        HandRef = GameObject.Find("Hand");
        cardsinhand = HandRef.transform.childCount;
    }

    public override void OnCast(Manager.Turn By)
    {
        base.OnCast(By);

        ShakeCard();

        GetComponent<AudioSource>().PlayOneShot(Sound);

        if (By == Manager.Turn.PlayerTurn)
            FindObjectOfType<Manager>().OnForceDiscard.Invoke(Manager.Turn.ComputerTurn, 2);
        else
            FindObjectOfType<Manager>().OnForceDiscard.Invoke(Manager.Turn.PlayerTurn, 2);
        // The delay keeps the card, and this child with its AudioSource, alive while the shake and
        // clip play.
        Destroy(transform.parent.gameObject, 0.6f);
    }

    public void ShakeCard()
    {
        transform.parent.gameObject.GetComponent<Animator>().SetTrigger("Shake");
    }

}
