// The start: Unity's part of the game. It lays out the two stages as their scene files would,
// loads Stage1 and plays typed input, one frame a line.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Prints Stage1's first screen, then one screen for each input line until the input ends.
/// </summary>
public static class Stages
{
    /// <summary>
    /// Layer numbers double as bit positions: the player's ground probe uses the mask 1 &lt;&lt; 6
    /// = 64 and the interaction 1 &lt;&lt; 7 = 128, and Physics2D.OverlapCircle only checks objects
    /// whose layer bit is set in the mask.
    /// </summary>
    const int GroundLayer = 6, InteractLayer = 7;
    /// <summary>
    /// Returned for any other non-empty line, and then no frame passes.
    /// </summary>
    const string Commands = "commands: Hotbar1..Hotbar4, Interact, move X Y, close, empty line (a frame passes)";

    /// <summary>
    /// The current stage's objects, reassigned by each Build, so they always point into the scene
    /// built last; Screen and the tests read them.
    /// </summary>
    public static string Stage;
    public static PlayerController Player;
    public static HotbarUIController Hotbar;
    public static MaskTutorialUI Tutorial;
    public static GameObject Prompt, Panel;
    public static Image[] Icons;
    public static GameObject[] Highlights;
    public static TMP_Text Title, Body;

    public static void Main()
    {
        Console.WriteLine(Start("Stage1"));
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Play(line.Trim()));
    }

    /// <summary>
    /// Host.Reset first drops every object, kept ones too, so each call starts a new game. After
    /// the builders are registered, one empty frame is played, which runs the new scripts' Start
    /// methods before the first screen is returned.
    /// </summary>
    public static string Start(string stage)
    {
        Host.Reset();
        // Stage1 has no default masks, pickups for slots 0 and 1 at x 3 and x 6, and a portal to
        // Stage2; Stage2 passes slot 2 as a default mask and has one pickup, for slot 3, at x 3.
        Host.Scenes["Stage1"] = () => Build("Stage1", new int[0], "Stage2", 0, 1);
        Host.Scenes["Stage2"] = () => Build("Stage2", new[] { 2 }, "Stage1", 3);
        SceneManager.LoadScene(stage);
        return Play("");
    }

    /// <summary>
    /// A move, a close or an action takes effect at once, before the frame, so that frame's Updates
    /// already see it; Interact and the hotbar keys go through PlayerInput.Trigger and do nothing
    /// while the player's input is deactivated.
    /// </summary>
    public static string Play(string line)
    {
        var word = line.Split(' ');
        if (word.Length == 3 && word[0] == "move" && float.TryParse(word[1], out var x) && float.TryParse(word[2], out var y))
            Player.transform.position = new Vector3(x, y);
        else if (line == "close")
            Tutorial.Hide();
        else if (line is "Hotbar1" or "Hotbar2" or "Hotbar3" or "Hotbar4" or "Interact")
            Player.GetComponent<PlayerInput>().Trigger(line);
        else if (line != "")
            return Commands;
        Host.Frame();
        return Screen();
    }

    static string Screen()
    {
        var at = Player.transform.position;
        // Lists the slots 0 to 3 that pass the test; for example, icons 0 and 2 enabled gives
        // [0,2]. Newlines in the tutorial body become "/" so each frame prints one line.
        string Slots(Func<int, bool> shown) => "[" + string.Join(",", Enumerable.Range(0, 4).Where(shown)) + "]";
        return $"{Stage} | player ({at.x}, {at.y}) {(Player.isGrounded ? "grounded" : "in the air")}"
            + $" | icons {Slots(i => Icons[i].enabled)} | selected {Slots(i => Highlights[i].activeSelf)}"
            + $" | mask {Player.currentMask} | prompt {(Prompt.activeSelf ? "up" : "-")}"
            + (Panel.activeSelf ? $" | tutorial {Title.text}: {Body.text.Replace("\n", "/")}" : "")
            + $" | time {Time.timeScale}";
    }

    // Pickups stand 3 apart from x 3 on, the portal at x 9, the player at x 0 on the floor.
    static void Build(string stage, int[] defaultMasks, string nextStage, params int[] pickups)
    {
        Stage = stage;
        new GameObject("GameState").AddComponent<GameState>();
        // 40 wide and centred at (0, -0.5), so it spans x -20 to 20 with its top at y 0.
        Box("Floor", GroundLayer, 0, -0.5f, 40);

        var player = new GameObject("Player");
        // Grounded here: the probe at y 0.5 - 0.5 = 0 touches the floor's top within radius 0.1,
        // while after "move 3 3" it sits at y 2.5 and finds nothing.
        player.transform.position = new Vector3(0, 0.5f);
        // Trigger sends each action to every script on this object, so the controller, hotbar and
        // interaction all receive it.
        player.AddComponent<PlayerInput>();
        Player = player.AddComponent<PlayerController>();
        Set(Player, "groundLayer", (LayerMask)(1 << GroundLayer));
        Hotbar = player.AddComponent<HotbarUIController>();
        var interaction = player.AddComponent<PlayerInteraction>();
        interaction.interactLayer = 1 << InteractLayer;
        interaction.hotBar = Hotbar;
        interaction.interactUI = Prompt = Hidden("InteractPrompt");

        // The order fixes slot numbers, so slot 0 is NightVision; the tutorial and the hotbar
        // share this one array.
        var sprites = new[] { "NightVision", "Small", "DoubleJump", "Power" }.Select(n => new Sprite { name = n }).ToArray();
        Icons = sprites.Select(s => new GameObject("SlotIcon").AddComponent<Image>()).ToArray();
        Highlights = sprites.Select(s => Hidden("Selected")).ToArray();
        Tutorial = new GameObject("MaskTutorialUI").AddComponent<MaskTutorialUI>();
        Tutorial.maskIcons = sprites;
        Set(Tutorial, "panel", Panel = Hidden("Panel"));
        Set(Tutorial, "iconImage", Panel.AddComponent<Image>());
        Set(Tutorial, "titleText", Title = new GameObject("Title").AddComponent<TMP_Text>());
        Set(Tutorial, "bodyText", Body = new GameObject("Body").AddComponent<TMP_Text>());
        Set(Tutorial, "player", Player);
        Set(Hotbar, "slotIcons", Icons);
        Set(Hotbar, "SelectedUI", Highlights);
        Set(Hotbar, "defaultSlotIcons", sprites);
        Set(Hotbar, "tutorialUI", Tutorial);

        var bootstrap = new GameObject("StageBootstrap").AddComponent<StageBootstrap>();
        Set(bootstrap, "hotbar", Hotbar);
        Set(bootstrap, "defaultUnlockedMasks", defaultMasks);
        // Pickup i stands at x 3 + 3i on the interact layer, resting on the floor, and names its
        // slot through ItemData.
        for (int i = 0; i < pickups.Length; i++)
            Box("Mask", InteractLayer, 3 + 3 * i, 0.5f).AddComponent<ItemObject>().data = new ItemData { hotbarSlotIndex = pickups[i] };
        Set(Box("Portal", InteractLayer, 9, 0.5f).AddComponent<Portal>(), "targetScene", nextStage);
    }

    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    static GameObject Box(string name, int layer, float x, float y, float width = 1)
    {
        var box = new GameObject(name) { layer = layer };
        box.transform.position = new Vector3(x, y);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, 1);
        return box;
    }

    // As a scene file sets a script's serialized fields.
    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
