/*
 * Checks the rules behind the jobs: mana refill and growth, hand and discard limits, and effects
 * that count down over turns. Each test starts from Duel, then forces states directly through
 * ManaManager, Manager's events or CurrentTurn, and reads the results back.
 */
using UnityEngine;
using Xunit;
using static Manager;
using static Play;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    [Fact]
    public void Mana_refills_only_below_14_and_DefaultMana_grows_only_on_the_players_draw()
    {
        Duel("Dinosaur");
        var mana = Object.FindObjectOfType<ManaManager>();
        // Mana goes from 15 to 13, under 14, so the draw refills it to DefaultMana 16. At 14 after
        // the next deduction there is no refill, while the player's draw still raises DefaultMana
        // to 17.
        mana.DeductMana(Turn.PlayerTurn, 2);
        Do("click Draw");
        Assert.Equal((16, 16), (mana.GetMana(Turn.PlayerTurn), mana.DefaultMana));
        mana.DeductMana(Turn.PlayerTurn, 2);
        Do("click Battle", "click Main 2", "click End Turn", "click Pass", "wait 5");
        Assert.Equal(16, mana.DefaultMana);
        Do("click Draw");
        Assert.Equal((14, 17), (mana.GetMana(Turn.PlayerTurn), mana.DefaultMana));
    }

    [Fact]
    public void Hand_keeps_seven_cards_and_discards_are_capped_at_each_hand()
    {
        var manager = Duel("Dinosaur");
        var hand = Area("Hand");
        var oldest = hand.GetChild(0).gameObject;
        // 5 cards plus 3 drawn would make 8, so the oldest card is destroyed to keep 7.
        for (int i = 0; i < 3; i++) manager.OnCardDrawn(Turn.PlayerTurn, Named("Swipe"));
        Engine.RunFrame();
        Assert.Equal(7, hand.childCount);
        Assert.DoesNotContain(oldest, Engine.Objects);
        // Asking for 9 discards takes only the cards each hand holds.
        manager.OnForceDiscard(Turn.PlayerTurn, 9);
        manager.OnForceDiscard(Turn.ComputerTurn, 9);
        Engine.RunFrame();
        Assert.Equal(0, hand.childCount);
        Assert.Empty(Computer.Cards);
    }

    [Fact]
    public void Damage_and_heal_over_time_count_down_one_a_turn_change_then_leave()
    {
        var manager = Duel("Fireball", "Healing Potion");
        Do("click Draw");
        Cast("Fireball");
        Cast("Healing Potion");
        // Fireball deals 3 at once and then 1 at each of three turn changes. Healing Potion gives
        // 5 and then 2 at each of two changes. Each card leaves the battlefield when its count
        // ends, so the fourth change alters nothing.
        Assert.Equal((27, 35), (Life(Turn.ComputerTurn), Life(Turn.PlayerTurn)));
        int[] computer = { 26, 25, 24, 24 }, player = { 37, 39, 39, 39 }, cards = { 2, 1, 0, 0 };
        for (int i = 0; i < 4; i++)
        {
            manager.CurrentTurn = i % 2 == 0 ? Turn.ComputerTurn : Turn.PlayerTurn;
            Engine.Run(1.5);
            Assert.Equal((computer[i], player[i], cards[i]), (Life(Turn.ComputerTurn), Life(Turn.PlayerTurn), Area("Battlefield").childCount));
        }
    }
}
