/*
 * Heal spell that restores either mana or health, chosen by Type, to the caster. On cast it
 * applies HealAmount. If HealOverTimeTurns is above 0, it subscribes to Manager.OnTurnChanged and
 * applies HealOverTimeAmount on each later turn change until the count runs out. DestroyCard
 * unsubscribes and removes the card 1.2 seconds later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class GenericHeal : ScriptedCard
{
    public enum HealType { Mana, Health }
    public HealType Type;
    public int HealAmount;

    public int HealOverTimeAmount;
    public int HealOverTimeTurns;

    public AudioClip HealOverTimeSound;
    public AudioClip Sound;

    /// <summary>
    /// Set in OnCast; every heal, immediate or later, goes to this side.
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

    public void DoHeal(int amount)
    {
        ShakeCard();

        if(Type == HealType.Mana)
        {
            FindObjectOfType<ManaManager>().IncreaseMana(Owner, amount);
        }
        else if(Type == HealType.Health)
        {
            FindObjectOfType<LifeManager>().IncreaseHealth(Owner, amount);
        }

        

    }

    public void OnTurnChanged(Manager.Turn newTurn)
    {
        // Example: HealOverTimeTurns 3 gives three heals over three turn changes, and the card is
        // destroyed on the third.
        if (HealOverTimeTurns > 0)
        {
            HealOverTimeTurns--;
            DoHeal(HealOverTimeAmount);


            if (HealOverTimeTurns == 0)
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

        if (HealAmount > 0)
        {
            DoHeal(HealAmount);
            ShakeCard();
        }

        if (Sound != null)
        {
            GetComponent<AudioSource>().PlayOneShot(Sound);
        }

        if (HealOverTimeTurns == 0)
        {
            DestroyCard();
        }
        else
        {
            FindObjectOfType<Manager>().OnTurnChanged += OnTurnChanged;
        }

    }
}
