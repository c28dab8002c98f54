// The host's part of the Unity player: the scenes, the card prefab and the card database that
// Unity would load from the project's assets. Art and sound clips are blank named placeholders.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using static Manager;

/// <summary>
/// Builds by hand what the Unity project's assets would supply. Register makes the card prefab and
/// the card database once, then maps build indexes 0, 1 and 2 to the menu, duel and game-over
/// builders, which Engine.Swap calls on each load before waking the new objects with Awake. Each
/// builder creates named objects, parents the UI under a fresh Canvas, and wires fields and button
/// listeners directly. Engine.Prefab takes the card prefab and the card-script prefabs out of the
/// scene list, so scene swaps leave them alive and every duel reuses them along with the one
/// database.
/// </summary>
public static class Scenes
{
    public static GameObject CardPrefab;
    public static CardDatabase Database;

    public static void Register()
    {
        // These are built before any scene exists; Engine.Prefab pulls them out of Engine.Objects,
        // so no later Swap marks them destroyed.
        CardPrefab = BuildCardPrefab();
        Database = BuildDatabase();
        // These indexes are the ones LoadScene and LoadLevel receive; the Play button below loads
        // 1.
        Engine.Scenes[0] = MainMenu;
        Engine.Scenes[1] = Duel;
        Engine.Scenes[2] = GameOver;
    }

    static void MainMenu()
    {
        var canvas = Canvas();
        var menu = Node("Main Menu").AddComponent<MainMenuManager>();
        var loading = Node("Loading Screen", canvas).AddComponent<LoadingScreen>();
        // The panel starts inactive, which hides its Slider too, so Screen prints no Loading line
        // until something activates the panel.
        loading.loadingScreen = Node("Loading Panel", loading.transform);
        loading.slider = Node("Slider", loading.loadingScreen.transform).AddComponent<Slider>();
        loading.loadingScreen.SetActive(false);
        Button("Play", canvas, () => loading.LoadLevel(1));
        Button("Mute", canvas, menu.Mute);
        Button("Quit", canvas, menu.CloseGame);
    }

    static void Duel()
    {
        var game = Node("Game Manager");
        var manager = game.AddComponent<Manager>();
        game.AddComponent<ManaManager>();
        game.AddComponent<LifeManager>();
        game.AddComponent<AudioSource>();
        manager.Cards = Database;
        manager.ChangeTurnSound = Clip("Change Turn");
        manager.ClickSound = Clip("Click");
        Node("Enemy AI").AddComponent<EnemyAI>().CardPrefab = CardPrefab;
        var menu = Node("Menu").AddComponent<MainMenuManager>();

        var canvas = Canvas();
        // Nothing is laid out, so these positions are the only geometry: Pointer.Drag moves the
        // mouse in a straight line from a card's position to its target's.
        var hand = Node("Hand", canvas, 0, 0);
        hand.tag = "Hand";
        var h = hand.AddComponent<Hand>();
        h.Turn = Turn.PlayerTurn;
        h.CardPrefab = CardPrefab;
        var field = Node("Battlefield", canvas, 0, 300);
        field.tag = "Battlefield";
        field.AddComponent<Battlefield>();
        // Enemy Battlefield gets no script of its own; Screen and Card still read the cards under
        // it.
        Node("Enemy Battlefield", canvas, 0, 500);
        var enemy = Node("Enemy", canvas, 0, 700);
        enemy.tag = "ValidTarget";
        enemy.AddComponent<Collider2D>().size = new Vector2(200, 200);

        Label<LifeText>("Player Life", canvas).Player = Turn.PlayerTurn;
        Label<LifeText>("Computer Life", canvas).Player = Turn.ComputerTurn;
        Label<ManaText>("Player Mana", canvas).Player = Turn.PlayerTurn;
        Label<ManaText>("Computer Mana", canvas).Player = Turn.ComputerTurn;
        var phase = Label<PhaseText>("Phase", canvas);
        // PhaseText's target is wired by hand to the Text that Label added on the same object.
        phase.TextTarget = phase.GetComponent<Text>();

        var preview = Node("Card Preview", canvas);
        var shown = preview.AddComponent<CardPreview>();
        // The preview carries its own CardProperties, which is where Screen reads the previewed
        // card's name.
        preview.AddComponent<CardProperties>().CardImage = Node("Preview Art", preview.transform).AddComponent<Image>();
        preview.AddComponent<Animator>();
        Button("Close Preview", canvas, shown.ClosePreview);

        // Each phase button stores its Phases value on a PhaseTriggeredComponent; Draw calls
        // DrawCard and the other four call ChangePhase.
        Phased("Draw", canvas, Phases.DrawPhase, manager.DrawCard);
        Phased("Battle", canvas, Phases.MainPhase1, manager.ChangePhase);
        Phased("Main 2", canvas, Phases.BattlePhase, manager.ChangePhase);
        Phased("End Turn", canvas, Phases.MainPhase2, manager.ChangePhase);
        Phased("Pass", canvas, Phases.EndPhase, manager.ChangePhase);
        Button("Concede", canvas, menu.Concede);
        Button("Mute", canvas, menu.Mute);
    }

    static void GameOver()
    {
        var canvas = Canvas();
        var counter = Label<EndGameCounter>("Game Over", canvas);
        counter.GameoverText = counter.GetComponent<Text>();
        var menu = Node("Menu").AddComponent<MainMenuManager>();
        Button("Play Again", canvas, menu.PlayButton);
        Button("Main Menu", canvas, menu.MainMenuButton);
        Button("Quit", canvas, menu.CloseGame);
    }

    static GameObject BuildCardPrefab()
    {
        // Child order matters: Art, Arrow and ManaCost in that order, and under ManaCost the Gem,
        // then Cost, Attack and Defence; Host.Face reads child 2 and its children 1 to 3.
        var card = new GameObject("Card");
        var properties = card.AddComponent<CardProperties>();
        card.AddComponent<DraggableCard>();
        card.AddComponent<EventTrigger>();
        card.AddComponent<Outline>();
        var layout = card.AddComponent<LayoutElement>();
        layout.preferredWidth = 100;
        layout.preferredHeight = 150;
        card.AddComponent<CanvasGroup>();
        card.AddComponent<Animator>();
        properties.CardImage = Node("Art", card.transform).AddComponent<Image>();
        Node("Arrow", card.transform).AddComponent<RawImage>();
        var cost = Node("ManaCost", card.transform);
        Node("Gem", cost.transform).AddComponent<Image>();
        foreach (var name in new[] { "Cost", "Attack", "Defence" })
            Node(name, cost.transform).AddComponent<Text>();
        cost.AddComponent<ManaCost>();
        // Prefab removes the whole hierarchy from the scene list, so it is never updated or shown,
        // only cloned.
        return Engine.Prefab(card);
    }

    static CardDatabase BuildDatabase()
    {
        var database = new CardDatabase();
        // One Creature script prefab serves all four plain monsters, so its sound fields hold one
        // clip per monster.
        var creature = Script<Creature>();
        creature.MrSandmanSound = Clip("Mr Sandman");
        creature.DinosaurSound = Clip("Dinosaur Roar");
        creature.IceCubeFishSound = Clip("Ice Cube Fish");
        creature.ElfKnightSound = Clip("Elf Knight");
        var cultist = Script<CultistCreature>();
        cultist.CultistSound = Clip("Cultist Chant");
        var fireball = Script<DirectDamageCard>();
        fireball.DamageAmount = 3;
        fireball.DamageOverTimeAmount = 1;
        fireball.DamageOverTimeTurns = 3;
        fireball.Sound = Clip("Fireball");
        fireball.DamageOverTimeSound = Clip("Burn");
        // These are two separate GenericHeal prefabs, one per HealType, so each potion keeps its
        // own amounts.
        var potion = Script<GenericHeal>();
        potion.Type = GenericHeal.HealType.Health;
        potion.HealAmount = 5;
        potion.HealOverTimeAmount = 2;
        potion.HealOverTimeTurns = 2;
        potion.Sound = Clip("Heal");
        var mana = Script<GenericHeal>();
        mana.Type = GenericHeal.HealType.Mana;
        mana.HealAmount = 3;
        mana.HealOverTimeAmount = 1;
        mana.HealOverTimeTurns = 2;
        mana.Sound = Clip("Mana");
        var divination = Script<Divination>();
        divination.Sound = Clip("Divination");
        // These hold the database object before its Cards array is filled; the array assigned
        // below is what they see.
        divination.Cards = database;
        var timeWarp = Script<TimeWarp>();
        timeWarp.Sound = Clip("Time Warp");
        timeWarp.Cards = database;
        // Make takes name, type, level, script, attack and defence; spells omit the last two,
        // which default to 0. Dinosaur, for example, has level 6, attack 6 and defence 5.
        database.Cards = new[]
        {
            Make("MrSandman", Card.CardType.Monster, 4, creature, 3, 4),
            Make("Dinosaur", Card.CardType.Monster, 6, creature, 6, 5),
            Make("PlaceholderMonster", Card.CardType.Monster, 1, creature, 1, 1),
            Make("Elf Knight", Card.CardType.Monster, 3, creature, 3, 2),
            Make("Cultist", Card.CardType.Monster, 2, cultist, 1, 2),
            Make("Arrow Shot", Card.CardType.Spell, 2, Script<ArrowShot>(s => s.Sound = Clip("Arrow"))),
            Make("Swipe", Card.CardType.Spell, 3, Script<Swipe>(s => s.Sound = Clip("Swipe"))),
            Make("Fireball", Card.CardType.Spell, 4, fireball),
            Make("Healing Potion", Card.CardType.Spell, 3, potion),
            Make("Mana Potion", Card.CardType.Spell, 1, mana),
            Make("Divination", Card.CardType.Spell, 2, divination),
            Make("Time Warp", Card.CardType.Spell, 6, timeWarp),
            Make("Mind Rot", Card.CardType.Spell, 3, Script<MindRot>(s => s.Sound = Clip("Mind Rot"))),
            Make("Psychic Scream", Card.CardType.Spell, 7, Script<PsychicScream>(s => s.Sound = Clip("Scream"))),
            Make("Sacrifice Gate", Card.CardType.Spell, 10, Script<SacrificeGate>(s => s.Sound = Clip("Gate"))),
            Make("Energy", Card.CardType.Energy, 0, Script<DemoScriptedCard>()),
        };
        return database;
    }

    /// <summary>
    /// Cards that share a script share its prefab object; each card gets a blank sprite named after
    /// it.
    /// </summary>
    static Card Make(string name, Card.CardType type, int level, ScriptedCard script, int attack = 0, int defence = 0) =>
        new Card { Name = name, Type = type, Level = level, Attack = attack, Defence = defence, CardImage = new Sprite { name = name }, ScriptPrefab = script.gameObject };

    /// <summary>A script prefab; AddComponent adds the AudioSource that [RequireComponent] asks for.</summary>
    static T Script<T>(System.Action<T> set = null) where T : ScriptedCard, new()
    {
        // The script's object is named after its type and taken out of the scene before the script
        // is added.
        var script = Engine.Prefab(new GameObject(typeof(T).Name)).AddComponent<T>();
        set?.Invoke(script);
        return script;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    static Transform Canvas()
    {
        var canvas = Node("Canvas");
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    static GameObject Node(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var node = new GameObject(name);
        // The (x, y) is stored directly; nothing converts between local and world space.
        node.transform.SetParent(parent);
        node.transform.position = new Vector3(x, y, 0);
        return node;
    }

    static T Label<T>(string name, Transform parent) where T : Component, new()
    {
        var node = Node(name, parent);
        // The Text goes in first, so a label script that requires Text finds it instead of getting
        // a second one.
        node.AddComponent<Text>();
        return node.AddComponent<T>();
    }

    static GameObject Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Node(name, parent);
        button.AddComponent<Button>().onClick.AddListener(onClick);
        return button;
    }

    static void Phased(string name, Transform parent, Phases phase, UnityAction onClick) =>
        Button(name, parent, onClick).AddComponent<PhaseTriggeredComponent>().Phase = phase;
}
