using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: builds the scenes, runs frames, hands typed commands to the game and prints the screen.
/// </summary>
public static class Player
{
    /// <summary>
    /// The game time of one frame, in seconds.
    /// </summary>
    public const float FrameTime = 0.05f;

    /// <summary>
    /// Loads the first scene, then runs one command a line from standard input until quit.
    /// </summary>
    public static void Main()
    {
        // The first screen is printed only after a few frames, so that whatever the scene does on
        // its first frames shows up in it.
        Load("enter");
        Settle();
        Console.Write(Show());
        string line;
        // The loop stops on the game's own quit, at end of input or on a line reading "quit",
        // blanks around it ignored.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
            Console.Write(Show());
        }
    }

    /// <summary>
    /// Loads a scene by name at once, built and woken, before any of its frames has run.
    /// </summary>
    public static void Load(string name)
    {
        // The builders are registered before LoadScene, so that whichever scene is named can be
        // built.
        PlayerLoop.Register("enter", BuildEnter);
        PlayerLoop.Register("setting", BuildSetting);
        PlayerLoop.Register("game", BuildGame);
        PlayerLoop.Register("rank", BuildRank);
        SceneManager.LoadScene(name);
        // Without this the scene would be built no earlier than the next frame; callers read its
        // objects at once.
        PlayerLoop.LoadPending();
    }

    /// <summary>
    /// Runs one command line and the frames it takes.
    /// </summary>
    public static void Run(string line)
    {
        // Runs of spaces give no empty words, and a blank line runs no frames at all.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        int a = 0, b = 0;
        // The last word must be a number (b). With three words the second must be one too (a),
        // except for "choose", whose second word is a name. For "tap 3 5", a is 3 and b is 5; for
        // "wait 2", b is 2 and a stays 0.
        bool numbers = w.Length > 1 && int.TryParse(w[w.Length - 1], out b) && (w.Length < 3 || w[0] == "choose" || int.TryParse(w[1], out a));
        // Integer division, so the centre of an odd-sized screen is rounded down.
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        // The key is the command word and the word count, so "tap 3 5" gives "tap3". "click" takes
        // a name, so it never needs numbers; any other command with a non-number falls to unknown.
        switch (w.Length == 1 || w[0] == "click" || numbers ? w[0] + w.Length : string.Empty)
        {
            case "tap3":
                if (Camera.main == null)
                {
                    PlayerLoop.Print("no board here");
                    return;
                }
                // Board points 0..14 sit at world -7..7, on the board's plane at z 0.15. "tap 3 5"
                // projects world (-4, -2).
                Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(a - 7, b - 7, 0.15f));
                Touch(TouchPhase.Began, new Vector2(p.x, p.y), new Vector2(), false);
                Touch(TouchPhase.Ended, new Vector2(p.x, p.y), new Vector2(), false);
                break;
            case "drag3":
                // Five Moved steps, each a fifth of the offset: "drag -144 0" moves 28.8 pixels
                // left a frame.
                Touch(TouchPhase.Began, centre, new Vector2(), false);
                for (int i = 1; i <= 5; i++)
                {
                    Touch(TouchPhase.Moved, new Vector2(centre.x + a * i / 5f, centre.y + b * i / 5f), new Vector2(a / 5f, b / 5f), false);
                }
                // The game tells a drag from a tap by the wall clock: held over half a second.
                System.Threading.Thread.Sleep(550);
                Touch(TouchPhase.Ended, new Vector2(centre.x + a, centre.y + b), new Vector2(), false);
                break;
            case "click2":
                GameObject control = GameObject.Find(w[1]);
                Button button = control?.GetComponent<Button>();
                Toggle toggle = control?.GetComponent<Toggle>();
                if (button == null && toggle == null)
                {
                    PlayerLoop.Print("no button here: " + w[1]);
                    return;
                }
                // The click is framed by a press and a release flagged as on a control, a frame
                // each.
                Touch(TouchPhase.Began, centre, new Vector2(), true);
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    toggle.isOn = !toggle.isOn;
                }
                Touch(TouchPhase.Ended, centre, new Vector2(), true);
                break;
            case "choose3":
                Dropdown dropdown = GameObject.Find(w[1])?.GetComponent<Dropdown>();
                // b counts options from 1, so 0, anything past the last option and a locked
                // dropdown are refused.
                if (dropdown == null || !dropdown.interactable || b < 1 || b > dropdown.options.Count)
                {
                    PlayerLoop.Print("can't choose " + w[1] + " " + b);
                    return;
                }
                // Dropdown values count from 0: "choose Level 2" sets 1.
                dropdown.value = b - 1;
                break;
            case "back1":
                Input.PressBack();
                // One frame, so the pressed key is read.
                PlayerLoop.Frame(FrameTime);
                break;
            case "wait2":
                // b is in seconds of game time: "wait 2" runs 40 frames. "wait 0" runs none, but
                // the settling frames below still run.
                for (int i = 0; i < b / FrameTime; i++)
                {
                    PlayerLoop.Frame(FrameTime);
                }
                break;
            default:
                // An unknown command runs no frames.
                PlayerLoop.Print("unknown command: " + line);
                return;
        }
        Settle();
    }

    /// <summary>
    /// A few frames, so that engine answers, short timers and scene loads come through.
    /// </summary>
    private static void Settle()
    {
        // Four frames are 0.2 seconds of game time.
        for (int i = 0; i < 4; i++)
        {
            PlayerLoop.Frame(FrameTime);
        }
    }

    private static void Touch(TouchPhase phase, Vector2 position, Vector2 delta, bool onControl)
    {
        // The touch is set first and read during the frame that follows.
        Input.SetTouch(phase, position, delta, onControl);
        PlayerLoop.Frame(FrameTime);
    }

    /// <summary>
    /// The screen: the scene's name, the board in the game, and the texts on screen.
    /// </summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder("== " + PlayerLoop.sceneName + " ==\n");
        Camera camera = Camera.main;
        // Only a scene with a main camera has a board to draw.
        if (camera != null)
        {
            char[,] board = new char[15, 15];
            foreach (GameObject o in PlayerLoop.Objects())
            {
                // Rounding maps world -7..7 to board 0..14; anything outside the grid or not
                // tagged as a stone is left out.
                int x = Mathf.RoundToInt(o.transform.position.x) + 7, y = Mathf.RoundToInt(o.transform.position.y) + 7;
                if ((o.tag == "Black" || o.tag == "White") && x >= 0 && x < 15 && y >= 0 && y < 15)
                {
                    board[x, y] = o.tag[0] == 'B' ? 'X' : 'O';
                }
            }
            // Row 14 is printed first, so higher y stands higher on screen.
            for (int y = 14; y >= 0; y--)
            {
                s.Append(y.ToString().PadLeft(2));
                for (int x = 0; x < 15; x++)
                {
                    s.Append(' ').Append(board[x, y] == 0 ? '.' : board[x, y]);
                }
                s.Append('\n');
            }
            // Columns 10 to 14 are labelled by their last digit.
            s.Append("   0 1 2 3 4 5 6 7 8 9 0 1 2 3 4\n");
            Vector3 last = GameObject.Find("MovedPiece").transform.position;
            // An x of 100 or more is read as no last move.
            if (last.x < 100)
            {
                s.Append("last move: " + Point(last) + "\n");
            }
            LineRenderer line = GameObject.Find("Line").GetComponent<LineRenderer>();
            // The line is listed only while its first point lies below z 1.
            if (line.GetPosition(0).z < 1)
            {
                s.Append("line: " + Point(line.GetPosition(0)) + " to " + Point(line.GetPosition(1)) + "\n");
            }
            if (camera.transform.position.z > -15)
            {
                s.Append("zoomed in on: " + Point(camera.transform.position) + "\n");
            }
        }
        foreach (GameObject o in PlayerLoop.Objects())
        {
            Text text = o.GetComponent<Text>();
            // Texts that are inactive, or under a node parked off screen, are left out.
            if (text != null && o.activeInHierarchy && OnScreen(o.transform))
            {
                // A label named "Text" is listed under its parent's name, as in "PositiveButton:
                // 确定".
                s.Append((o.name == "Text" ? o.transform.parent.name : o.name) + ": " + text.text + "\n");
            }
        }
        return s.ToString();
    }

    private static string Point(Vector3 p)
    {
        // World to board: (-4, -2) gives "3,5".
        return (Mathf.RoundToInt(p.x) + 7) + "," + (Mathf.RoundToInt(p.y) + 7);
    }

    private static bool OnScreen(Transform t)
    {
        // A node counts as hidden when it or any ancestor sits left of x -5000, as the message box
        // does at -10000.
        for (; t != null; t = t.parent)
        {
            if (t is RectTransform r && r.anchoredPosition.x < -5000)
            {
                return false;
            }
        }
        return true;
    }

    private static GameObject Node(string name, Transform parent = null)
    {
        // MessageBox casts a node's transform to RectTransform, so every node must carry one.
        return new GameObject(name, parent, true);
    }

    private static Text Label(string name, Component parent, string text = "")
    {
        Text label = Node(name, parent.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button wired to a method of target by name; skipped once target is destroyed.
    /// </summary>
    private static Button Button(string name, Transform parent, UnityEngine.Object target, string method)
    {
        Button button = Node(name, parent).AddComponent<Button>();
        // A button built without a target gets no listener; something else drives it.
        if (target != null)
        {
            // Only public methods without parameters are found, instance or static, statics
            // inherited too.
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy, Type.EmptyTypes);
            button.onClick.AddListener(() =>
            {
                try
                {
                    // Unity's bool test on an object is false once it is destroyed, so a click
                    // after that does nothing.
                    if (target)
                    {
                        m.Invoke(m.IsStatic ? null : target, null);
                    }
                }
                catch (TargetInvocationException e)
                {
                    // The error is logged and swallowed, so one failing handler does not end the
                    // command loop.
                    Debug.LogError(e.InnerException);
                }
            });
        }
        return button;
    }

    private static Message MessageBox()
    {
        GameObject box = Node("Message");
        ((RectTransform)box.transform).anchoredPosition = new Vector2(-10000, -10000);
        Label("Text", box.transform);
        Transform list = Node("ButtonList", box.transform).transform;
        Message message = box.AddComponent<Message>();
        // Each button's label is listed as, say, "PositiveButton: 确定".
        Label("Text", Button("PositiveButton", list, message, "OnClick"));
        Label("Text", Button("NegativeButton", list, message, "OnNegativeClick"));
        return message;
    }

    private static void BuildEnter()
    {
        Message message = MessageBox();
        Enter enter = new GameObject("Enter").AddComponent<Enter>();
        enter.message = message;
        // Pairs of object name and method name on Enter, spelled as the game spells them; the loop
        // below steps by two.
        string[] buttons = { "SinglePlayer", "OnSingePlayerGameButton", "DoublePlayer", "OnDoublePlayerGameButton", "Setting", "OnSettingButton", "Rank", "Rank", "About", "About", "Forum", "OnForumButton", "MoreGame", "MoreGame", "QQ", "OnAddQQButton", "Alipay", "AlipayReward", "Exit", "OnExitButton" };
        for (int i = 0; i < buttons.Length; i += 2)
        {
            Button(buttons[i], null, enter, buttons[i + 1]);
        }
    }

    private static void BuildSetting()
    {
        Setting setting = new GameObject("Setting").AddComponent<Setting>();
        GameObject soundPage = Node("SoundPage");
        Label("BgmText", Button("Bgm", soundPage.transform, setting, "OnBgmButton"));
        Label("SoundText", Button("Sound", soundPage.transform, setting, "OnSoundButton"));
        GameObject modePage = Node("ModePage");
        ButtonGroup group = Node("GoMode", modePage.transform).AddComponent<ButtonGroup>();
        group.groupName = "GoMode";
        // These two are wired to nothing here; the group handles them.
        group.buttonArray = new[] { Button("GoMode0", group.transform, null, null), Button("GoMode1", group.transform, null, null) };
        Label("Text", group.buttonArray[0]);
        Label("Text", group.buttonArray[1]);
        setting.goModeGroup = group;
        Tab tab = Node("Tab").AddComponent<Tab>();
        Label("Text", Button("SoundTab", tab.transform, null, null), "声音");
        Label("Text", Button("ModeTab", tab.transform, null, null), "下棋方式");
        // The pages are in the order of the tab buttons above: sound first, then mode.
        tab.viewArray = new[] { soundPage, modePage };
        Button("Back", null, new GameObject("Base").AddComponent<Base>(), "Back");
    }

    private static GameObject Piece(string name, string tag)
    {
        GameObject piece = GameObject.Prefab(name);
        // Show tells the colours apart by this tag.
        piece.tag = tag;
        piece.AddComponent<BoxCollider>();
        return piece;
    }

    private static void BuildGame()
    {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -30);
        new GameObject("bg");
        GameObject board = new GameObject("Board");
        // Taps are projected onto this plane at z 0.15.
        board.transform.position = new Vector3(0, 0, 0.15f);
        // 15 units square covers cells -7..7 at one unit apart, edges at ±7.5.
        board.AddComponent<BoxCollider>().size = new Vector3(15, 15, 0);
        GameObject black = Piece("BlackPiece", "Black"), white = Piece("WhitePiece", "White");
        LineRenderer line = new GameObject("Line").AddComponent<LineRenderer>();
        GameObject moved = new GameObject("MovedPiece");
        GameObject logo = new GameObject("logo");
        Sound sound = new GameObject("Sound").AddComponent<Sound>();
        sound.BgmGameObject = new GameObject("Bgm", sound.transform);
        sound.SoundGameObject = new GameObject("SoundEffects", sound.transform);
        sound.go = sound.SoundGameObject.AddComponent<AudioSource>();
        new GameObject("GobangAI").AddComponent<GobangAI>();
        GameObject score = Node("Score");
        score.AddComponent<ScoreSystem>().ScoreText = score.AddComponent<Text>();
        Message message = MessageBox();
        UI ui = Node("UI").AddComponent<UI>();
        ui.message = message;
        ui.MovedPiece = moved;
        ui.logo = logo;
        ui.NewPanel = Node("NewPanel", ui.transform);
        Label("BlackText", Button("Black", ui.NewPanel.transform, ui, "NewPanelBlack"));
        Label("WhiteText", Button("White", ui.NewPanel.transform, ui, "NewPanelWhite"));
        Button("Ok", ui.NewPanel.transform, ui, "NewPanelOkButton");
        Button("Cancel", ui.NewPanel.transform, ui, "NewPanelCancelButton");
        ui.NewPanel.SetActive(false);
        ui.LevelDropdown = Node("Level", ui.transform).AddComponent<Dropdown>();
        // The options read "1" to "9", so the value is the level minus one.
        for (int i = 1; i <= 9; i++)
        {
            ui.LevelDropdown.options.Add(i.ToString());
        }
        ui.LevelDropdown.onValueChanged.AddListener(ui.OnValueChanged);
        ui.LevelMatchingToggle = Node("LevelMatching", ui.transform).AddComponent<Toggle>();
        // The new toggle value is dropped; LevelMatching gets no argument.
        ui.LevelMatchingToggle.onValueChanged.AddListener(on => ui.LevelMatching());
        string[] buttons = { "New", "NewButton", "Again", "Again", "Undo", "Undo", "Prompt", "Prompt", "Share", "Share", "About", "About", "Back", "Back", "Quit", "onQuit" };
        for (int i = 0; i < buttons.Length; i += 2)
        {
            Button(buttons[i], ui.transform, ui, buttons[i + 1]);
        }
        Game game = new GameObject("Game").AddComponent<Game>();
        game.BlackPiece = black;
        game.WhitePiece = white;
        game.Line = line;
    }

    private static void BuildRank()
    {
        Button("Back", null, new GameObject("Base").AddComponent<Base>(), "Back");
    }
}
