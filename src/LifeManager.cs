/*
 * Tracks health for each side. A side with no entry reads as DefaultHealth, so the first change is
 * applied to that default, and values are not clamped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LifeManager : MonoBehaviour
{
    public int DefaultHealth = 30;

    private Dictionary<Manager.Turn, int> Health = new Dictionary<Manager.Turn, int>();

    
    public void DeductHealth(Manager.Turn Player, int Amount)
    {
        Health[Player] = GetHealth(Player) - Amount;
    }

    public void IncreaseHealth(Manager.Turn Player, int Amount)
    {
        Health[Player] = GetHealth(Player) + Amount;
    }

    public int GetHealth(Manager.Turn Player)
    {
        return Health.ContainsKey(Player) ? Health[Player] : DefaultHealth;
    }
}
