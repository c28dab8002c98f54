/*
 * Tracks mana for each side. A side with no entry reads as DefaultMana, and ResetMana refills a
 * side to the current DefaultMana, which the Manager raises by one on each player draw phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManaManager : MonoBehaviour
{
    public int DefaultMana = 15;

    private Dictionary<Manager.Turn, int> Mana = new Dictionary<Manager.Turn, int>(); // Holds the mana of both Players.

    public void DeductMana(Manager.Turn Player, int Amount)
    {
        Mana[Player] = GetMana(Player) - Amount;
    }

    public void IncreaseMana(Manager.Turn Player, int Amount)
    {
        Mana[Player] = GetMana(Player) + Amount;
    }
    public void ResetMana(Manager.Turn Player)
    {
        Mana[Player] = DefaultMana;
    }
    public int GetMana(Manager.Turn Player)
    {
        return Mana.ContainsKey(Player) ? Mana[Player] : DefaultMana;
    }
}
