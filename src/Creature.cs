/*
 * Monster script. On cast it records the owner, shakes the card, plays a sound chosen by the
 * card's name and sets the parent card's attacksperturn to 0, so the monster cannot attack on the
 * turn it is summoned. Every frame during the draw phase it sets the count back to 1.
 * DraggableCard reads Owner to decide which side takes this monster's attack damage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static Manager;

[RequireComponent(typeof(AudioSource))]
public class Creature : ScriptedCard
{
    public Turn Owner;
    public AudioClip DinosaurSound;
    public AudioClip IceCubeFishSound;
    public AudioClip MrSandmanSound;
    public AudioClip ElfKnightSound;

    

    public override void OnCast(Turn By)
    {
        base.OnCast(By);

        Owner = By;
        ShakeCard();
        string tempCardName = gameObject.transform.parent.GetComponent<CardProperties>().Card.Name;

        // A name with no matching case plays no sound.
        switch (tempCardName)
        {
            case "MrSandman":
                GetComponent<AudioSource>().PlayOneShot(MrSandmanSound);
                break;
            case "Dinosaur":
                GetComponent<AudioSource>().PlayOneShot(DinosaurSound);
                break;
            case "PlaceholderMonster":
                GetComponent<AudioSource>().PlayOneShot(IceCubeFishSound);
                break;
            case "Elf Knight":
                GetComponent<AudioSource>().PlayOneShot(ElfKnightSound);
                break;
        }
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
