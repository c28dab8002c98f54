/*
 * Card effect that, on cast, takes 7 health from the caster's opponent, plays its sound, and
 * removes the card after 0.6 seconds.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Swipe : ScriptedCard
{
    public AudioClip Sound;

    public override void OnCast(Manager.Turn By)
    {
        base.OnCast(By);

        FindObjectOfType<LifeManager>().DeductHealth(By == Manager.Turn.PlayerTurn ? Manager.Turn.ComputerTurn : Manager.Turn.PlayerTurn, 7);

        GetComponent<AudioSource>().PlayOneShot(Sound);

        Destroy(transform.parent.gameObject, 0.6f);
    }
}
