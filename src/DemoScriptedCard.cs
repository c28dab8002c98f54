/*
 * Spell that gives the caster 5 mana and removes the card 0.6 seconds after it is cast.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoScriptedCard : ScriptedCard
{
    public override void OnCast(Manager.Turn By)
    {
        base.OnCast(By);

        FindObjectOfType<ManaManager>().IncreaseMana(By, 5);
        Destroy(transform.parent.gameObject, 0.6f);
    }

}
