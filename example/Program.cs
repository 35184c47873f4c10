// The start: does Unity's part for the game in src/. It registers the prefabs and blank sounds that
// Resources.Load asks for, builds the scene (Unity would load it from the scene file), runs the
// frames, turns typed words into key releases and button presses, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
    /// <summary>
    /// Only these four words are keys; "a" and "left" release the same KeyCode, as do "d" and
    /// "right". Other words fall through to Run's commands.
    /// </summary>
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode> {
        ["a"] = KeyCode.A, ["left"] = KeyCode.LeftArrow, ["d"] = KeyCode.D, ["right"] = KeyCode.RightArrow,
    };

    public static void Main() {
        Start();
        Console.WriteLine(Show());
        string line;
        // Stops at end of input or when Run returns false on quit; the screen is printed after
        // every other line.
        while ((line = Console.ReadLine()) != null && Run(line)) {
            Console.WriteLine(Show());
        }
    }

    /// <summary>
    /// Registers the assets, loads the level and runs its first frame.
    /// </summary>
    public static void Start() {
        // Registered before Engine.Load, so the assets exist when scripts wake during loading.
        foreach (string sound in new[] { "Chop 1", "Chop 2", "Chop 3", "Chop 4", "BushHit", "HeavenOrHell" }) {
            Resources.Add("Sounds/" + sound, new AudioClip { name = sound });
        }
        // Resources.Add removes each prefab from the scene list, so it gets no frames, Find or
        // triggers until Instantiate copies it.
        Resources.Add("Prefabs/Branch_Middle", new GameObject("Branch_Middle"));
        Resources.Add("Prefabs/Branch_Left", Branch("Left", -2));
        Resources.Add("Prefabs/Branch_Right", Branch("Right", 2));
        // Load calls build, and a reload from Application.LoadLevel calls Load again, so each
        // rebuild uses this Build.
        Engine.build = Build;
        Engine.Load();
        // One frame (0.02 / 0.02) runs the scripts' Start.
        Wait(Time.deltaTime);
    }

    /// <summary>
    /// A segment whose branch is on one side, at the player's height when it is the bottom one.
    /// </summary>
    static GameObject Branch(string side, float x) {
        GameObject branch = new GameObject("Branch_" + side);
        // The leaves sit at x -2 or 2, where PositionLeft, PositionRight and the player's start
        // are, and hold the collider the trigger check needs; the middle prefab has none.
        GameObject leaves = Node("Leaves", branch, x);
        leaves.AddComponent<SpriteRenderer>();
        leaves.AddComponent<BoxCollider2D>();
        return branch;
    }

    /// <summary>
    /// x and y are world coordinates, since the Transform here keeps the world position when its
    /// parent is set.
    /// </summary>
    static GameObject Node(string name, GameObject parent = null, float x = 0, float y = 0) {
        GameObject node = new GameObject(name);
        node.transform.parent = parent?.transform;
        node.transform.position = new Vector3(x, y, 0);
        return node;
    }

    /// <summary>
    /// Runs while Engine.loading is set, so AddComponent wakes nothing; fields set right after it,
    /// such as BranchList, orthographicSize and the viewport corners, are in place before Load
    /// wakes the scripts.
    /// </summary>
    static void Build() {
        Node("Main Camera").AddComponent<Camera>().orthographicSize = 3;
        Node("EventManager").AddComponent<EventManager>();
        GameObject sound = Node("SoundManager");
        Node("SFX", sound).AddComponent<AudioSource>();
        Node("Music", sound).AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>();
        GameObject tree = Node("Tree");
        tree.AddComponent<TreeCreator>().BranchList = new List<Transform>();
        Node("Branch_Middle", tree);
        Node("PositionLeft", null, -2);
        Node("PositionRight", null, 2);
        GameObject player = Node("Player", null, -2);
        player.AddComponent<Player>();
        player.AddComponent<BoxCollider2D>();
        GameObject graphics = Node("Graphics", player, -2);
        graphics.AddComponent<Animator>();
        graphics.AddComponent<AnimationFunctions>();
        GameObject hud = Node("HUD");
        foreach (string text in new[] { "Score_Bold", "Score_Text", "Stage_Text" }) {
            Node(text, hud).AddComponent<GUIText>();
        }
        hud.AddComponent<HUD>();
        Node("PowerBar").AddComponent<UISlider>();
        GameObject menu = Node("Menu");
        Node("Number_BestScore", menu).AddComponent<UILabel>();
        Node("Number_CurrentScore", menu).AddComponent<UILabel>();
        Node("Button_Reload", menu).AddComponent<ButtonClick>();
        Node("MenuManager").AddComponent<MenuManager>();
        Node("Keys").AddComponent<KeysDisplay>();
        GameObject viewport = Node("Viewport Camera");
        viewport.AddComponent<Camera>();
        UIViewport camera = viewport.AddComponent<UIViewport>();
        camera.topLeft = Node("TopLeft", viewport, 0, 3).transform;
        camera.bottomRight = Node("BottomRight", viewport, 4, 0).transform;
    }

    /// <summary>
    /// Runs the words of a line; false on quit.
    /// </summary>
    public static bool Run(string line) {
        // Empty entries are dropped, so extra spaces are ignored and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < words.Length; i++) {
            if (Keys.TryGetValue(words[i], out KeyCode key)) {
                // Input.GetKeyUp sees the release in the next frame only, because Frame clears it;
                // 0.2 s is 10 frames.
                Engine.Release(key);
                Wait(0.2f);
            }
            else if (words[i] == "wait" && i + 1 < words.Length && float.TryParse(words[i + 1], out float seconds)) {
                Wait(seconds);
                i++;
            }
            else if (words[i] == "restart" || words[i] == "reload") {
                // Find sees only active objects, so with the menu hidden this word is skipped and
                // later words still run.
                if (!GameObject.Find("Menu")) {
                    Console.WriteLine("The menu is not shown");
                    continue;
                }
                if (words[i] == "restart") MenuManager.INSTANCE.RestartButtonPress();
                else Object.FindObjectOfType<ButtonClick>().ButtonClicked();
                Wait(1.2f);
            }
            else if (words[i] == "quit") {
                return false;
            }
            else {
                Console.WriteLine("Unknown command: " + words[i]);
            }
        }
        return true;
    }

    public static void Wait(float seconds) {
        // Rounds to whole frames: 0.2 gives 10 and 60 gives 3000; a time that rounds to zero or
        // less runs none.
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--) {
            Engine.Frame();
        }
    }

    public static string Show() {
        // Each name's part after its first underscore, so Branch_Left shows as Left.
        string tree = string.Join(" ", TreeCreator.INSTANCE.BranchList.Select(t => t.name.Split('_')[1]));
        string side = Player.INSTANCE.transform.position.x < 0 ? "Left" : "Right";
        string screen = $"{Get<GUIText>("Stage_Text").text} | Score {Get<GUIText>("Score_Text").text} | " +
            $"Power {Object.FindObjectOfType<UISlider>().value:0.00} | Player {side} | Tree {tree}";
        if (Object.FindObjectOfType<KeysDisplay>()) {
            screen += "\nHint";
        }
        if (GameObject.Find("Menu")) {
            screen += $"\nGame over | Score {Get<UILabel>("Number_CurrentScore").text} | Best {Get<UILabel>("Number_BestScore").text}";
        }
        return screen;
    }

    /// <summary>
    /// Throws NullReferenceException when no active object has that name.
    /// </summary>
    static T Get<T>(string name) where T : Component {
        return GameObject.Find(name).GetComponent<T>();
    }
}
