/*
 * Variant of Creature for the Cultist card. On cast it also gives its owner 3 mana. Attacks are
 * blocked when it is summoned and set back to 1 in each draw phase; DraggableCard reads Owner when
 * a card named Cultist attacks.
 */
using static Manager;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class CultistCreature : ScriptedCard
{
    public Turn Owner;
    public AudioClip CultistSound;

    public override void OnCast(Turn By)
    {
        base.OnCast(By);

        Owner = By;
        ShakeCard();
        GetComponent<AudioSource>().PlayOneShot(CultistSound);
        FindObjectOfType<ManaManager>().IncreaseMana(Owner, 3);
        gameObject.transform.parent.GetComponent<DraggableCard>().attacksperturn = 0;

        

    }

    private void Update()
    {
        GetAttack();
        
    }

    private void GetAttack()
    {
        if (FindObjectOfType<Manager>().CurrentPhase == Phases.DrawPhase)
        {
            gameObject.transform.parent.GetComponent<DraggableCard>().attacksperturn = 1;
        }
    }

    public void ShakeCard()
    {
        transform.parent.gameObject.GetComponent<Animator>().SetTrigger("Shake");
    }
}
