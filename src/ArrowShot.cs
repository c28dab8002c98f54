/*
 * Spell script that, once cast, takes 5 health from the caster's opponent, plays its sound and
 * removes the whole card object 0.6 seconds later.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ArrowShot : ScriptedCard
{

    public AudioClip Sound;
    public override void OnCast(Manager.Turn By)
    {

        

        base.OnCast(By);

        FindObjectOfType<LifeManager>().DeductHealth(By == Manager.Turn.PlayerTurn ? Manager.Turn.ComputerTurn : Manager.Turn.PlayerTurn, 5);
        GetComponent<AudioSource>().PlayOneShot(Sound);
        Destroy(transform.parent.gameObject, 0.6f);


    }
}
