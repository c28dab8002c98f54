// The host's part of the Unity player: it starts at scene 0, runs frames and turns typed commands
// into clicks and drags, then prints the screen as text. Every game rule stays in src/.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed commands and reads it back as text. The constructor seeds Random if
/// asked, registers the scene builders and runs one frame so that the queued scene 0 loads. Do
/// turns a line into a pointer click, a drag, a preview or plain waiting, then runs a further
/// second of frames so timed work plays out. Screen lists the visible labels outside cards, the
/// cards of the three areas, any open preview and the active buttons.
/// </summary>
public class Host
{
    public bool Running = true;

    public Host(int? seed = null)
    {
        if (seed is int s) Random.InitState(s);
        Application.quitting += () => Running = false;
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        // LoadScene only queues the index, so this frame builds scene 0 at its end and calls
        // Awake; Start runs on the first frame of the next command.
        Engine.RunFrame();
    }

    /// <summary>Runs one command, then about a second of game time.</summary>
    public void Do(string line)
    {
        // Splitting once keeps names with spaces whole: "click End Turn" gives "click" and "End
        // Turn".
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                // Inactive buttons are matched too, so a name that exists but is inactive is
                // reported as hidden rather than missing; among duplicate names the first created
                // wins.
                var button = Engine.Objects.FirstOrDefault(o => o.name == rest && o.GetComponent<Button>() != null);
                if (button == null || !button.activeInHierarchy)
                {
                    Say(button == null ? $"no button {rest}" : $"{rest} is hidden");
                    return;
                }
                Pointer.Click(button);
                break;
            case "drag":
                // Again only the first space splits, so "drag Hand/0 Enemy Battlefield" gives the
                // card Hand/0 and the target Enemy Battlefield.
                var parts = rest.Split(' ', 2);
                var card = Card(parts[0]);
                var target = parts.Length > 1 ? GameObject.Find(parts[1]) : null;
                // Card has already printed why it failed, so this returns quietly; the card is
                // checked before the target.
                if (card == null) return;
                if (target == null)
                {
                    Say($"no target {(parts.Length > 1 ? parts[1] : "")}");
                    return;
                }
                Pointer.Drag(card, target);
                break;
            case "preview":
                var shown = Card(rest);
                if (shown == null) return;
                shown.GetComponent<DraggableCard>().ShowPreview();
                break;
            case "wait":
                // The invariant culture makes "0.5" parse the same in every locale; wait returns
                // early, so it adds no extra second.
                if (double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) Engine.Run(seconds);
                else Say("wait takes seconds");
                return;
            case "quit":
                Running = false;
                return;
            default:
                Say("commands: click NAME, drag Hand/N|Battlefield/N TARGET, preview Hand/N, wait SECONDS, quit");
                return;
        }
        Engine.Run(1);
    }

    /// <summary>A card named as Hand/N or Battlefield/N, or null after saying it isn't there.</summary>
    static GameObject Card(string at)
    {
        // For "Battlefield/2", parts is ["Battlefield", "2"] and the card is the area's third
        // child, provided that child has CardProperties; the index counts every child, as Screen's
        // does, so the indexes Screen prints are the ones accepted here.
        var parts = at.Split('/');
        var area = GameObject.Find(parts[0])?.transform;
        if (area != null && parts.Length == 2 && int.TryParse(parts[1], out var i) && i >= 0 && i < area.childCount
            && area.GetChild(i).GetComponent<CardProperties>() != null)
            return area.GetChild(i).gameObject;
        Say($"no card {at}");
        return null;
    }

    static void Say(string message) => System.Console.WriteLine(message);

    public string Screen()
    {
        var screen = new StringBuilder($"== scene {Engine.scene}\n");
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            // InCard keeps the cost, attack and defence texts of cards out of this list; Face
            // reports them per card instead.
            if (o.GetComponent<Text>() is Text text && text.enabled && !InCard(o.transform))
                screen.AppendLine($"{o.name}: {text.text}");
            if (o.GetComponent<Slider>() is Slider slider)
                screen.AppendLine($"Loading: {slider.value:0.00}");
        }
        foreach (var area in new[] { "Hand", "Battlefield", "Enemy Battlefield" })
        {
            var t = GameObject.Find(area)?.transform;
            for (int i = 0; t != null && i < t.childCount; i++)
                if (t.GetChild(i).GetComponent<CardProperties>() is CardProperties card)
                    screen.AppendLine($"{area}/{i}: {Face(card)}");
        }
        if (Object.FindObjectOfType<EnemyAI>() is EnemyAI ai)
            screen.AppendLine($"Computer's hand: {ai.Cards.Count} cards");
        if (Object.FindObjectOfType<CardPreview>() is CardPreview preview && preview.GetComponent<Animator>().trigger == "Open Card Preview")
            screen.AppendLine($"Preview: {preview.GetComponent<CardProperties>().Card.Name}");
        var buttons = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Select(o => o.name);
        screen.AppendLine($"Buttons: {string.Join(" | ", buttons)}");
        return screen.ToString();
    }

    static bool InCard(Transform t) => t != null && (t.GetComponent<CardProperties>() != null || InCard(t.parent));

    /// <summary>The card's name, the cost, attack and defence its face shows, its outline and tilt.</summary>
    static string Face(CardProperties card)
    {
        var face = new List<string> { card.Card.Name };
        // Child 2 is the prefab's ManaCost node, and its children 1 to 3 are the Cost, Attack and
        // Defence texts after the Gem, matched to labels by index, so reordering the prefab breaks
        // this.
        var mana = card.transform.GetChild(2);
        string[] labels = { "", "cost", "attack", "defence" };
        for (int i = 1; i <= 3; i++)
            if (mana.GetChild(i).GetComponent<Text>() is Text text && text.enabled && text.text != "")
                face.Add($"{labels[i]} {text.text}");
        if (card.GetComponent<Outline>().enabled) face.Add("outlined");
        var tilt = card.transform.localRotation.eulerAngles.z;
        if (tilt != 0) face.Add($"tilt {tilt:0}");
        return string.Join(" ", face);
    }
}
