/*
 * Drives the game as a player would, one test per action, through the Play helpers. Each test
 * starts a fresh host, mostly through Duel with a deck of named cards, then sends command lines
 * such as click, drag, preview and wait, or runs frames and seconds of engine time directly. It
 * then reads the result back through Area, Life, Mana, Shown and Computer. Heard captures console
 * output, because played sounds only show up there as "[sound] name" lines. Session, the console
 * and Manager.enemiesdefeated are static and shared, so the tests rely on the parallelization
 * switch set in Play.cs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Manager;
using static Play;

/// <summary>One test for each thing the game lets a player do.</summary>
public class JobTests
{
    /// <summary>
    /// Swaps Console.Out for a buffer while play runs and returns all that was written. The finally
    /// puts the old writer back even when play throws, so later tests still write to the real
    /// console.
    /// </summary>
    static string Heard(Action play)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { play(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Card names of the area's children, in sibling order, so a test can compare whole areas at
    /// once.
    /// </summary>
    static string[] Names(Transform area) =>
        Enumerable.Range(0, area.childCount).Select(i => area.GetChild(i).GetComponent<CardProperties>().Card.Name).ToArray();

    /// <summary>
    /// Finds the card by name rather than by slot, because the hand's order depends on the random
    /// deal.
    /// </summary>
    static Transform InHand(string name) => Area("Hand").GetChild(Array.IndexOf(Names(Area("Hand")), name));

    [Fact]
    public void Play_opens_the_duel_behind_the_loading_screen()
    {
        // This host is built without the seed 7 that Duel passes, and it starts at the menu rather
        // than in the duel.
        Session = new Host();
        Pointer.Click(GameObject.Find("Play"));
        Assert.True(Shown("Loading Panel"));
        var slider = Object.FindObjectOfType<Slider>();
        // After two frames the loading bar must be partway, between 0.1 and 0.9, which shows it
        // fills over time and not in one jump. Half a second later the duel scene, 1, is loaded.
        Engine.RunFrame();
        Engine.RunFrame();
        Assert.InRange(slider.value, 0.1f, 0.9f);
        Engine.Run(0.5);
        Assert.Equal(1, Engine.scene);
        Assert.NotNull(Object.FindObjectOfType<Manager>());
    }

    [Fact]
    public void Mute_silences_sound_until_pressed_again_and_Quit_ends_the_host()
    {
        Duel();
        Do("click Mute");
        // The second Mute click is silent too, so its own click sound is attempted before the
        // sound comes back on. Only the following Battle click is heard.
        var muted = Heard(() => Do("click Draw", "click Mute"));
        var restored = Heard(() => Do("click Battle"));
        Assert.DoesNotContain("[sound]", muted);
        Assert.Contains("[sound] Click", restored);
        Session = new Host();
        Do("click Quit");
        Assert.False(Session.Running);
    }

    [Fact]
    public void The_duel_starts_with_five_cards_each_and_the_players_draw_phase()
    {
        var manager = Duel();
        Assert.Equal(5, Area("Hand").childCount);
        Assert.Equal(5, Computer.Cards.Count);
        // Both sides start at 30 life, and the first turn opens in the player's draw phase.
        Assert.Equal((30, 30), (Life(Turn.PlayerTurn), Life(Turn.ComputerTurn)));
        Assert.Equal((Turn.PlayerTurn, Phases.DrawPhase), (manager.CurrentTurn, manager.CurrentPhase));
        Assert.True(Shown("Draw"));
    }

    [Fact]
    public void Draw_adds_a_card_once_and_opens_the_main_phase()
    {
        var manager = Duel();
        Do("click Draw");
        Assert.Equal(6, Area("Hand").childCount);
        Assert.Equal(Phases.MainPhase1, manager.CurrentPhase);
        // Mana starts at 15, as the cast test shows, and the player's first draw raises
        // DefaultMana to 16.
        Assert.Equal(16, manager.GetComponent<ManaManager>().DefaultMana);
        // A second draw in the main phase adds no card and leaves the phase as it is.
        manager.DrawCard();
        Engine.RunFrame();
        Assert.Equal(6, Area("Hand").childCount);
        Assert.Equal(Phases.MainPhase1, manager.CurrentPhase);
    }

    [Fact]
    public void Each_button_moves_one_phase_and_Pass_hands_the_turn_over()
    {
        var manager = Duel("Dinosaur");
        string[] buttons = { "Draw", "Battle", "Main 2", "End Turn", "Pass" };
        Phases[] next = { Phases.MainPhase1, Phases.BattlePhase, Phases.MainPhase2, Phases.EndPhase };
        for (int i = 0; i < 4; i++)
        {
            Do($"click {buttons[i]}");
            Assert.Equal(next[i], manager.CurrentPhase);
            // After each click, exactly one of the five buttons is visible, and it is the next one
            // in the list.
            Assert.Equal(new[] { buttons[i + 1] }, buttons.Where(Shown));
        }
        Do("click Pass");
        Assert.Equal(Turn.ComputerTurn, manager.CurrentTurn);
        Assert.DoesNotContain(buttons, Shown);
        // During the computer's turn no phase button shows. Within five seconds the turn comes
        // back to the player's draw phase.
        Assert.Equal("Not Your Turn", GameObject.Find("Phase").GetComponent<Text>().text);
        Do("wait 5");
        Assert.Equal((Turn.PlayerTurn, Phases.DrawPhase), (manager.CurrentTurn, manager.CurrentPhase));
        Assert.True(Shown("Draw"));
    }

    [Fact]
    public void A_card_dragged_to_the_battlefield_is_cast_only_in_a_main_phase_with_the_mana()
    {
        Duel("Swipe");
        // Every card in this deck is Swipe, so Hand/0 is always a Swipe. In the draw phase the
        // drag does nothing: hand 5, mana 15, life 30.
        Do("drag Hand/0 Battlefield");
        Assert.Equal((5, 15, 30), (Area("Hand").childCount, Mana(Turn.PlayerTurn), Life(Turn.ComputerTurn)));
        Do("click Draw", "drag Hand/0 Battlefield");
        // After Draw the hand holds 6, and casting Swipe leaves 5. Mana drops from 16 by its cost
        // of 3 to 13, and the enemy takes 7, from 30 to 23. The spell does not stay on the
        // battlefield.
        Assert.Equal((5, 13, 23), (Area("Hand").childCount, Mana(Turn.PlayerTurn), Life(Turn.ComputerTurn)));
        Assert.Equal(0, Area("Battlefield").childCount);
        // This leaves 1 mana, less than Swipe's 3, so the next drag is refused and every number
        // stays as it was.
        Object.FindObjectOfType<ManaManager>().DeductMana(Turn.PlayerTurn, 12);
        Do("drag Hand/0 Battlefield");
        Assert.Equal((5, 1, 23), (Area("Hand").childCount, Mana(Turn.PlayerTurn), Life(Turn.ComputerTurn)));
    }

    [Fact]
    public void Creatures_stay_on_the_battlefield_shake_and_play_their_clip()
    {
        Duel("PlaceholderMonster", "Cultist");
        Do("click Draw");
        var heard = Heard(() => { Cast("PlaceholderMonster"); Cast("Cultist"); });
        var field = Area("Battlefield");
        Assert.Equal(new[] { "PlaceholderMonster", "Cultist" }, Names(field));
        Assert.Equal("Shake", field.GetChild(0).GetComponent<Animator>().trigger);
        Assert.Contains("[sound] Ice Cube Fish", heard);
        Assert.Contains("[sound] Cultist Chant", heard);
        // 16 less the two costs, 1 and 2, plus the 3 gained from these casts, ends at 14.
        Assert.Equal(16 - 1 - 2 + 3, Mana(Turn.PlayerTurn));
    }

    [Fact]
    public void A_creature_attacks_the_enemy_once_a_turn_after_a_draw_phase()
    {
        var manager = Duel("Elf Knight");
        Do("click Draw");
        Cast("Elf Knight");
        Do("click Battle", "drag Battlefield/0 Enemy");
        // The knight cast this turn cannot attack yet, so the enemy stays at 30.
        Assert.Equal(30, Life(Turn.ComputerTurn));
        Do("click Main 2", "click End Turn", "click Pass");
        while (manager.CurrentTurn != Turn.ComputerTurn || manager.CurrentPhase != Phases.BattlePhase) Engine.RunFrame();
        Do("drag Battlefield/0 Enemy");
        Assert.Equal(30, Life(Turn.ComputerTurn));
        Do("wait 5", "click Draw", "click Battle");
        var knight = Area("Battlefield").GetChild(0);
        // After the player's next draw, the outline marks the knight as ready to attack.
        Assert.True(knight.GetComponent<Outline>().enabled);
        // A drag onto the player's own battlefield is not an attack.
        Do("drag Battlefield/0 Battlefield");
        Assert.Equal(30, Life(Turn.ComputerTurn));
        // Of two drags onto the enemy, only the first lands, for 3, taking life from 30 to 27. The
        // outline then turns off.
        Do("drag Battlefield/0 Enemy", "drag Battlefield/0 Enemy");
        Assert.Equal(27, Life(Turn.ComputerTurn));
        Assert.False(knight.GetComponent<Outline>().enabled);
    }

    [Fact]
    public void Damage_spells_hit_the_opponent_and_leave()
    {
        Duel("Arrow Shot", "Swipe", "Fireball");
        Do("click Draw");
        Cast("Arrow Shot");
        Cast("Swipe");
        Cast("Fireball");
        // Arrow Shot, Swipe and Fireball deal 5, 7 and 3 on cast, leaving 15. Only Fireball stays
        // on the battlefield, since it keeps acting over later turns.
        Assert.Equal(30 - 5 - 7 - 3, Life(Turn.ComputerTurn));
        Assert.Equal(new[] { "Fireball" }, Names(Area("Battlefield")));
    }

    [Fact]
    public void Heal_spells_give_health_or_mana_to_the_caster()
    {
        Duel("Healing Potion", "Mana Potion");
        Do("click Draw");
        Cast("Healing Potion");
        Cast("Mana Potion");
        Assert.Equal(35, Life(Turn.PlayerTurn));
        // 16 less the two costs, 3 and 1, plus the 3 that Mana Potion returns, gives 15. Healing
        // Potion adds 5 life, from 30 to 35.
        Assert.Equal(16 - 3 - 1 + 3, Mana(Turn.PlayerTurn));
    }

    [Fact]
    public void Draw_spells_give_the_caster_two_and_four_cards()
    {
        var manager = Duel("Divination", "Time Warp");
        Do("click Draw");
        var drawn = new List<Turn>();
        // The listener is attached after the phase draw, so it counts only cards drawn by spells.
        // Divination's 2 arrive at once, and Time Warp's 4 within half a second.
        manager.OnCardDrawn += (side, card) => drawn.Add(side);
        Cast("Divination");
        Assert.Equal(2, drawn.Count);
        Cast("Time Warp");
        Do("wait 0.5");
        Assert.Equal(Enumerable.Repeat(Turn.PlayerTurn, 6), drawn);
    }

    [Fact]
    public void Discard_spells_take_two_cards_or_the_whole_hand_of_the_opponent()
    {
        Duel("Mind Rot");
        Do("click Draw");
        Cast("Mind Rot");
        // Mind Rot takes 2 of the computer's 5 cards.
        Assert.Equal(3, Computer.Cards.Count);
        // Putting Psychic Scream first in the computer's hand lets it play the card on its turn.
        // Two seconds later the player's whole hand is gone.
        Computer.Cards.Insert(0, Named("Psychic Scream"));
        Do("click Battle", "click Main 2", "click End Turn", "click Pass", "wait 2");
        Assert.Equal(0, Area("Hand").childCount);
    }

    [Fact]
    public void Sacrifice_Gate_empties_both_battlefields()
    {
        Duel("Elf Knight", "Sacrifice Gate");
        var enemyField = Area("Enemy Battlefield");
        // Puts an enemy creature straight onto the enemy battlefield, with no cast.
        Object.Instantiate(Scenes.CardPrefab, enemyField).GetComponent<CardProperties>().Card = Named("Elf Knight");
        Do("click Draw");
        Cast("Elf Knight");
        Cast("Sacrifice Gate");
        Assert.Equal((0, 0), (Area("Battlefield").childCount, enemyField.childCount));
    }

    [Fact]
    public void The_energy_card_gives_its_caster_five_mana()
    {
        Duel("Energy");
        Do("click Draw");
        Cast("Energy");
        Assert.Equal(21, Mana(Turn.PlayerTurn));
    }

    [Fact]
    public void The_computer_casts_what_it_can_pay_for_and_hands_the_turn_back()
    {
        var manager = Duel("Energy");
        // Level 99 is more mana than the computer can pay, so Dear must stay in its hand.
        var dear = new Card { Name = "Dear", Type = Card.CardType.Spell, Level = 99, ScriptPrefab = Named("Swipe").ScriptPrefab };
        Computer.Cards.Clear();
        foreach (var card in new[] { Named("Dinosaur"), dear, Named("Swipe") }) Computer.Cards.Add(card);
        Do("click Draw", "click Battle", "click Main 2", "click End Turn", "click Pass", "wait 5");
        Assert.Equal(23, Life(Turn.PlayerTurn));
        Assert.Equal(16 - 3 + 5, Mana(Turn.ComputerTurn));
        // Only Swipe leaves the computer's hand. The player loses its 7 life, and the computer's
        // mana ends at 16 - 3 + 5 = 18.
        Assert.Equal(new[] { "Dinosaur", "Dear" }, Computer.Cards.Select(c => c.Name));
        Assert.Equal((Turn.PlayerTurn, Phases.DrawPhase), (manager.CurrentTurn, manager.CurrentPhase));
    }

    [Fact]
    public void Beating_the_computer_counts_and_losing_or_conceding_ends_the_game()
    {
        var first = Duel();
        // The defeat count is static and outlives scenes and tests, so the test compares against
        // the value read at the start.
        var defeated = Manager.enemiesdefeated;
        first.GetComponent<LifeManager>().DeductHealth(Turn.ComputerTurn, 30);
        Engine.Run(1.5);
        Assert.Equal(defeated + 1, Manager.enemiesdefeated);
        // Winning loads a new duel within 1.5 seconds, with a new Manager and the enemy back at 30
        // life.
        Assert.NotSame(first, Object.FindObjectOfType<Manager>());
        Assert.Equal(30, Life(Turn.ComputerTurn));
        Object.FindObjectOfType<LifeManager>().DeductHealth(Turn.PlayerTurn, 30);
        Engine.Run(1);
        // Losing opens scene 2, the game over screen. From there Play Again goes to the duel (1),
        // Concede back to game over (2), and Main Menu to scene 0.
        Assert.Equal(2, Engine.scene);
        Assert.Equal($"You defeated {defeated + 1} enemies", GameObject.Find("Game Over").GetComponent<Text>().text);
        Do("click Play Again");
        Assert.Equal(1, Engine.scene);
        Do("click Concede");
        Assert.Equal(2, Engine.scene);
        Do("click Main Menu");
        Assert.Equal(0, Engine.scene);
    }

    [Fact]
    public void Card_faces_show_cost_and_monster_stats_fan_out_and_outline_when_castable()
    {
        Duel("Elf Knight", "Swipe");
        // Reads texts 1 to 3 under the card's third child. A creature shows cost, then its two
        // stats; a spell keeps only the cost enabled.
        Text[] Face(Transform card) => Enumerable.Range(1, 3).Select(i => card.GetChild(2).GetChild(i).GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "3", "3", "2" }, Face(InHand("Elf Knight")).Where(t => t.enabled).Select(t => t.text));
        Assert.Equal(new[] { "3" }, Face(InHand("Swipe")).Where(t => t.enabled).Select(t => t.text));
        var hand = Area("Hand");
        // The five-card hand fans out from 45 degrees on the first card to -27 on the fifth,
        // checked to 3 decimal places.
        Assert.Equal(45, hand.GetChild(0).localRotation.eulerAngles.z, 3);
        Assert.Equal(-27, hand.GetChild(4).localRotation.eulerAngles.z, 3);
        // No card is outlined in the draw phase. After Draw, with 16 mana, every card in the hand
        // is outlined as castable.
        Assert.False(hand.GetChild(0).GetComponent<Outline>().enabled);
        Do("click Draw");
        Assert.All(Enumerable.Range(0, hand.childCount), i => Assert.True(hand.GetChild(i).GetComponent<Outline>().enabled));
    }

    [Fact]
    public void Preview_shows_the_card_and_Close_Preview_closes_it()
    {
        Duel();
        var card = Area("Hand").GetChild(2).GetComponent<CardProperties>().Card;
        // The preview copies the card and its image, then plays the open animation. Close Preview
        // plays the close animation on the same object.
        Do("preview Hand/2");
        var preview = Object.FindObjectOfType<CardPreview>();
        Assert.Same(card, preview.GetComponent<CardProperties>().Card);
        Assert.Same(card.CardImage, preview.GetComponent<CardProperties>().CardImage.sprite);
        Assert.Equal("Open Card Preview", preview.GetComponent<Animator>().trigger);
        Do("click Close Preview");
        Assert.Equal("Close Card Preview", preview.GetComponent<Animator>().trigger);
    }
}
