using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Manager;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the host and plays through its scenes, as a player at the keyboard would.</summary>
static class Play
{
    public static Host Session;

    /// <summary>The duel, dealt from the named cards of the host's database when any are named.</summary>
    public static Manager Duel(params string[] deck)
    {
        Session = new Host(7);
        SceneManager.LoadScene(1);
        Engine.RunFrame();
        var manager = Object.FindObjectOfType<Manager>();
        if (deck.Length > 0) manager.Cards = new CardDatabase { Cards = deck.Select(Named).ToArray() };
        Engine.Run(1);
        return manager;
    }

    public static Card Named(string name) => Scenes.Database.Cards.First(c => c.Name == name);

    public static void Do(params string[] lines)
    {
        foreach (var line in lines) Session.Do(line);
    }

    /// <summary>Drags the first card of that name in Hand onto the Battlefield.</summary>
    public static void Cast(string name)
    {
        var hand = Area("Hand");
        var i = Enumerable.Range(0, hand.childCount).First(n => hand.GetChild(n).GetComponent<CardProperties>().Card.Name == name);
        Session.Do($"drag Hand/{i} Battlefield");
    }

    public static Transform Area(string name) => GameObject.Find(name).transform;
    public static int Life(Turn side) => Object.FindObjectOfType<LifeManager>().GetHealth(side);
    public static int Mana(Turn side) => Object.FindObjectOfType<ManaManager>().GetMana(side);
    public static EnemyAI Computer => Object.FindObjectOfType<EnemyAI>();
    public static bool Shown(string name) => GameObject.Find(name) != null;
}
