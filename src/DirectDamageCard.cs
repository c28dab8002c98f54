/*
 * Damage spell. On cast it deals DamageAmount to the caster's opponent, then either removes the
 * card at once or subscribes to Manager.OnTurnChanged to deal DamageOverTimeAmount on each later
 * turn change. DestroyCard unsubscribes before the delayed destroy, so a finished card stops
 * reacting to turns.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class DirectDamageCard : ScriptedCard
{

    public int DamageAmount;
    public int DamageOverTimeAmount;
    public int DamageOverTimeTurns;
    public AudioClip DamageOverTimeSound;
    public AudioClip Sound;

    /// <summary>
    /// Set in OnCast; every later damage tick targets the opposite side of this owner.
    /// </summary>
    Manager.Turn Owner;

    void DestroyCard()
    {
        FindObjectOfType<Manager>().OnTurnChanged -= OnTurnChanged;

        Destroy(transform.parent.gameObject, 1.2f);
    }

    public void ShakeCard()
    {
        transform.parent.gameObject.GetComponent<Animator>().SetTrigger("Shake");
    }

    public void OnTurnChanged(Manager.Turn newTurn)
    {
        // Example: with DamageOverTimeTurns 2, the first turn change deals damage and leaves 1.
        // The second deals damage, reaches 0 and destroys the card.
        if (DamageOverTimeTurns > 0)
        {
            DamageOverTimeTurns--;
            FindObjectOfType<LifeManager>().DeductHealth(Owner == Manager.Turn.PlayerTurn ? Manager.Turn.ComputerTurn : Manager.Turn.PlayerTurn, DamageOverTimeAmount);

            if (DamageOverTimeSound != null)
            {
                GetComponent<AudioSource>().PlayOneShot(DamageOverTimeSound);
            }
            ShakeCard();

            if (DamageOverTimeTurns == 0)
            {
                DestroyCard();
            }
        }
        else
        {
            DestroyCard();
        }
    }

    public override void OnCast(Manager.Turn By)
    {
        base.OnCast(By);

        Owner = By;

        if (DamageAmount > 0)
        {
            FindObjectOfType<LifeManager>().DeductHealth(By == Manager.Turn.PlayerTurn ? Manager.Turn.ComputerTurn : Manager.Turn.PlayerTurn, DamageAmount);
            ShakeCard();
        }

        if(Sound != null)
        {
            GetComponent<AudioSource>().PlayOneShot(Sound);
        }

        if (DamageOverTimeTurns == 0)
        {
            DestroyCard();
        }
        else
        {
            FindObjectOfType<Manager>().OnTurnChanged += OnTurnChanged;
        }
    }

}
