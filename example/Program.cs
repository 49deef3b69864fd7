// The one short host: it builds each scene's objects the way the scene would hold them, runs
// frames of 1/30 s on a 480x800 screen, turns typed commands into key presses and button clicks,
// and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame of host time: "wait 0.5" runs 0.5 / (1/30), about 15, frames, and Run adds one
    /// more frame after every command.
    /// </summary>
    const float FrameLength = 1f / 30;

    /// <summary>
    /// Keys are matched before buttons, so no button can answer to one of these names.
    /// </summary>
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode>
    {
        { "a", KeyCode.A }, { "d", KeyCode.D }, { "s", KeyCode.S }, { "space", KeyCode.Space }, { "esc", KeyCode.Escape }
    };

    // Each button: the object that holds it, and the public method that its click calls.
    static readonly Dictionary<string, (GameObject Holder, Action Click)> Buttons = new Dictionary<string, (GameObject, Action)>();

    // Whether the last frame opened a scene.
    static bool opened;

    /// <summary>
    /// The 480x800 size sets the camera's aspect in ViewportToWorldPoint. Build is what the end of
    /// a frame calls for a level that Application.LoadLevel asked for.
    /// </summary>
    static Host()
    {
        Screen.width = 480;
        Screen.height = 800;
        StandIn.BuildScene = Build;
    }

    public static void Main()
    {
        // This only asks for Splash; the frame at the end of this Run builds it.
        Run("load Splash");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    // Carries out one typed command, runs a frame (and the first frame of a scene it opened)
    // and prints the screen.
    public static void Run(string line)
    {
        // At most two parts, so the argument keeps its spaces: "load Splash Ad" gives "load" and
        // "Splash Ad".
        string[] words = line.Trim().Split(' ', 2);
        Action click = null;
        if (Keys.ContainsKey(words[0]))
        {
            StandIn.Press(Keys[words[0]]);
        }
        else if (words[0] == "tap")
        {
            StandIn.Tap();
        }
        else if (words[0] == "wait" && words.Length > 1)
        {
            for (int frame = 0; frame < float.Parse(words[1]) / FrameLength; frame++)
            {
                StandIn.Frame(FrameLength);
            }
        }
        else if (words[0] == "load" && words.Length > 1)
        {
            // This only records the level; the frame below destroys the old scene's objects and
            // builds it.
            Application.LoadLevel(words[1]);
        }
        else if (Buttons.ContainsKey(words[0]) && Buttons[words[0]].Holder.activeSelf)
        {
            // The click is not called here: Frame runs it after Start and before Update.
            click = Buttons[words[0]].Click;
        }
        else
        {
            Console.WriteLine("No such command here: " + line);
        }
        // Build sets opened during the frame, and one extra frame then runs the new scene's Start
        // methods before printing. For example, "load Game" builds Game at the end of the first
        // frame and starts it in the second.
        opened = false;
        StandIn.Frame(FrameLength, click);
        if (opened)
        {
            StandIn.Frame(FrameLength);
        }
        Print();
    }

    static void Print()
    {
        Console.WriteLine("[" + Application.loadedLevelName + "]");
        // Only active, undestroyed objects are found, so the game-over panel's text doesn't print
        // while the panel is inactive.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine(text.gameObject.name + ": " + text.text.Trim().Replace("\n", " | "));
        }
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            Console.WriteLine(image.gameObject.name + ": " + (image.sprite ? image.sprite.name : "-"));
        }
        GameObject game = GameObject.Find("Game Manager");
        // The grid prints only while a Game Manager exists, top row first. Each cell shows its
        // block's Value, or '.' when empty; cells are indexed [column, row].
        for (int y = Globals.TOP_OF_SCREEN; game && y >= Globals.BOTTOM_OF_SCREEN; y--)
        {
            GameObject[,] grid = game.GetComponent<GameManager>().Grid;
            Console.WriteLine(string.Concat(Enumerable.Range(0, Globals.SCREEN_WIDTH).Select(x => grid[x, y] ? grid[x, y].GetComponent<Block>().Value : '.')));
        }
    }

    /// <summary>
    /// The GameObject joins the scene in its constructor, so its behaviours get Start and Update
    /// from the next frame.
    /// </summary>
    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static void Button(string command, GameObject holder, Action click)
    {
        Buttons[command] = (holder, click);
    }

    // A prefab with a sprite and the given script, kept out of the scene.
    static GameObject SpritePrefab<T>(string name) where T : Component, new()
    {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<T>();
        // This takes the prefab out of the scene list: it gets no Start or Update, and Find never
        // sees it. Only copies made by Instantiate join the scene.
        StandIn.Prefab(prefab);
        return prefab;
    }

    static Sprite[] Sprites(string prefix)
    {
        // Seven sprites, prefix plus A to G: Sprites("Alternative ") gives "Alternative A" to
        // "Alternative G".
        return "ABCDEFG".Select(letter => new Sprite { name = prefix + letter }).ToArray();
    }

    static void Build(string scene)
    {
        // The old scene's buttons go with its objects, which Frame has already marked destroyed
        // before calling here.
        Buttons.Clear();
        opened = true;
        switch (scene)
        {
            case "Splash":
                Add<SplashScreenScript>("Splash Screen").AdScenes = new[] { "Splash Ad" };
                Add<StoreManager>("Store Manager").PurchaseSKUs = new[] { StoreManager.RemoveAdsSKU };
                break;
            case "Splash Ad":
                SplashAd splashAd = Add<SplashAd>("Splash Ad");
                splashAd.GoogleURL = "YOUR_GOOGLE_PLAY_URL";
                splashAd.AmazonURL = "YOUR_AMAZON_URL";
                splashAd.IOSURL = "YOUR_IOS_URL";
                break;
            case "Main Menu":
                MenuManager menu = Add<MenuManager>("Menu Manager");
                Button("play", menu.gameObject, () => menu.GoToScene("Game"));
                Button("options", menu.gameObject, () => menu.GoToScene("Options"));
                Button("removeads", new GameObject("Button Remove Ads"), menu.RemoveAds);
                Add<Text>("Label Top Score").gameObject.AddComponent<TopScoreLabel>();
                Add<Text>("Debug Label");
                Add<CallAds>("Ads");
                Add<CallInterstitial>("Interstitial");
                break;
            case "Options":
                OptionsManager options = Add<OptionsManager>("Options Manager");
                options.AltGemsLabel = Add<Text>("Label Alternative Gems");
                options.AudioLabel = Add<Text>("Label Audio");
                Button("gems", options.gameObject, options.ToggleAltGems);
                Button("audio", options.gameObject, options.ToggleAudio);
                break;
            case "Game":
                BuildGame();
                break;
            case "Clear Prefs":
                Add<ClearPlayerPrefs>("Clear Prefs");
                break;
            // An unknown name builds no objects and no buttons. The old scene's objects, apart
            // from those kept by DontDestroyOnLoad, are already destroyed.
            default:
                Console.WriteLine("No scene named " + scene);
                break;
        }
    }

    static void BuildGame()
    {
        Add<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
        GameManager game = Add<GameManager>("Game Manager");
        game.BlockPrefab = SpritePrefab<Block>("Block");
        game.BlockAnimationPrefab = SpritePrefab<BlockAnimation>("Block Animation");
        game.BlockSprites = Sprites("");
        game.AltBlockSprites = Sprites("Alternative ");
        // Three previews named Preview 1 to 3, each a Preview script beside an Image.
        game.Previews = Enumerable.Range(1, 3).Select(i => Add<Image>("Preview " + i).gameObject.AddComponent<Preview>()).ToArray();
        game.HoldButton = Add<Image>("Button Hold").gameObject.AddComponent<HoldButton>();
        // The tests read the name Empty from this Image before anything is held.
        game.HoldButton.Image = game.HoldButton.GetComponent<Image>();
        game.HoldButton.EmptySprite = new Sprite { name = "Empty" };
        new GameObject("Guide Block Bottom").transform.position = new Vector3(0, -330);
        new GameObject("Guide Block Top").transform.position = new Vector3(0, 90);
        Add<AudioSource>("Sound - Rest");
        Add<AudioSource>("Sound - Line");
        Add<AudioSource>("Sound - Move");
        Add<Text>("Label Score").text = "0";
        UIManager ui = Add<UIManager>("UI Manager");
        ui.GameOverPanel = new GameObject("Panel Game Over");
        ui.GameOverPanel.AddComponent<PanelAnimator>().OffsetY = 800;
        ui.GameOverPanel.AddComponent<Text>().text = "Game Over";
        // The panel starts inactive, so neither its text nor the menu button appears until
        // UIManager.GameOver activates it.
        ui.GameOverPanel.SetActive(false);
        // This gives the menu button a MenuManager whose GoToScene it can call.
        MenuManager menu = ui.gameObject.AddComponent<MenuManager>();
        Button("left", game.gameObject, game.MoveLeft);
        Button("right", game.gameObject, game.MoveRight);
        Button("drop", game.gameObject, game.Drop);
        Button("hold", game.HoldButton.gameObject, game.Hold);
        Button("pause", ui.gameObject, ui.Pause);
        Button("menu", ui.GameOverPanel, () => menu.GoToScene("Main Menu"));
    }
}
