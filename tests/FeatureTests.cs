/*
 * Drives the game through its scenes by loading them, clicking named objects, tapping board points
 * and waiting. It then checks the loaded scene name, the stones that At and Stones find, the saved
 * PlayerPrefs, the static Game and Setting fields, and the text printed into output. Each test
 * starts from the state the Fresh constructor sets: the human plays black against a white
 * computer. Tests that need another side assign Game.isBlackComputer or Game.isWhiteComputer
 * before calling Start. Board points are columns and rows from 0 to 14, with 7,7 as the centre.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One short test a feature, through the player's scenes and commands.
/// </summary>
public class FeatureTests : Fresh
{
    /// <summary>
    /// Loads the menu scene without the "wait 0" step that Start runs, so the tests below call the
    /// menu's handlers directly on the freshly loaded component.
    /// </summary>
    private static Enter Enter()
    {
        Player.Load("enter");
        return GameObject.Find("Enter").GetComponent<Enter>();
    }

    [Fact]
    public void StartShowsTheUpdatePromptAndTheMenuDoesNothing()
    {
        // Start runs one frame, so the menu's start-up message box is already open when
        // Player.Show is read.
        Start("enter");
        Assert.Contains("Message: 请加入QQ群:100000000获取最新版本！\nPositiveButton: 确定", Player.Show());
        // While that box is open the menu buttons do nothing, so the scene is still the menu after
        // both clicks.
        Do("click SinglePlayer", "click Setting");
        Assert.Equal("enter", PlayerLoop.sceneName);
        Do("click PositiveButton");
        Assert.Contains("link opened: http://jq.qq.com/", output.ToString());
    }

    [Fact]
    public void SinglePlayerMakesTheHumanBlack()
    {
        // The flag is set opposite to what the button should leave, which shows that the handler
        // overwrites both side flags.
        Game.isBlackComputer = true;
        Enter().OnSingePlayerGameButton();
        // "wait 0" runs the frame in which the requested scene switch takes effect.
        Do("wait 0");
        Assert.Equal("game", PlayerLoop.sceneName);
        Assert.False(Game.isBlackComputer);
        Assert.True(Game.isWhiteComputer);
    }

    [Fact]
    public void DoublePlayerMakesBothSidesHuman()
    {
        // Mode 1 places a stone on the first tap, so two taps give one black and one white stone,
        // with no computer reply.
        PlayerPrefs.SetInt("GoMode", 1);
        Enter().OnDoublePlayerGameButton();
        Do("wait 0", "tap 7 7", "tap 8 8");
        Assert.Equal("game", PlayerLoop.sceneName);
        Assert.Equal('X', At(7, 7));
        Assert.Equal('O', At(8, 8));
        Assert.Equal(2, Stones());
    }

    [Fact]
    public void SettingsAndBack()
    {
        Enter().OnSettingButton();
        Do("wait 0");
        Assert.Equal("setting", PlayerLoop.sceneName);
        Do("click Back");
        Assert.Equal("enter", PlayerLoop.sceneName);
    }

    [Fact]
    public void AboutStaysUntilPressed()
    {
        // The About box stays open until its own Message component is clicked; no wait runs in
        // between, so nothing closes it by time.
        Enter().About();
        Assert.Contains("Message: 作者:李明\n版本号:1.0\n版权所有 严禁破解\nPositiveButton: 确定", Player.Show());
        GameObject.Find("Message").GetComponent<Message>().OnClick();
        Assert.DoesNotContain("作者", Player.Show());
    }

    [Fact]
    public void LinksOpen()
    {
        Enter enter = Enter();
        enter.OnForumButton();
        enter.MoreGame();
        enter.OnAddQQButton();
        enter.AlipayReward();
        // Each handler prints one line, so the lines come in the order of the four calls above.
        string[] lines = output.ToString().Split('\n');
        Assert.StartsWith("link opened: http://forum.example/forum.php", lines[0]);
        Assert.StartsWith("link opened: https://www.taptap.com/developer/", lines[1]);
        Assert.StartsWith("link opened: http://jq.qq.com/", lines[2]);
        Assert.StartsWith("link opened: https://ds.alipay.com/", lines[3]);
    }

    [Fact]
    public void RankAndBackAndLoadScene()
    {
        Enter().Rank();
        Do("wait 0");
        Assert.Equal("rank", PlayerLoop.sceneName);
        Do("click Back");
        Assert.Equal("enter", PlayerLoop.sceneName);
        // LoadScene takes a scene name and, like the buttons, switches scene only after the next
        // frame.
        Enter().LoadScene("setting");
        Do("wait 0");
        Assert.Equal("setting", PlayerLoop.sceneName);
    }

    [Fact]
    public void BackKeyExitsThroughTheActivity()
    {
        Start("rank");
        // In the rank scene the back key ends the game instead of going to the menu; it sets the
        // quit flag and prints a quit line.
        Do("back");
        Assert.True(PlayerLoop.quit);
        Assert.Contains("quit: the game ends", output.ToString());
    }

    [Fact]
    public void MusicSwitch()
    {
        Start("setting");
        // The sound tab must be opened before Bgm can be clicked; the toggle sets the label to the
        // off text and saves isBgmOpen as 0.
        Do("click SoundTab", "click Bgm");
        Assert.Equal("关闭", Label("BgmText"));
        Assert.Equal(0, PlayerPrefs.GetInt("isBgmOpen", 1));
        // Reloading the game scene shows that the saved switch is read there: with music off, no
        // Bgm object exists.
        Start("game");
        Assert.Null(GameObject.Find("Bgm"));
        Start("setting");
        // No tab click is needed here because the settings page reopens on the tab that was last
        // chosen.
        Do("click Bgm");
        Assert.Equal("开启", Label("BgmText"));
        Start("game");
        Assert.NotNull(GameObject.Find("Bgm"));
    }

    [Fact]
    public void SoundSwitch()
    {
        // With the white computer off, the tap places a single stone and gets no reply, so a sound
        // line could only come from that one stone.
        Game.isWhiteComputer = false;
        Start("setting", "GoMode", 1);
        Do("click SoundTab", "click Sound");
        Assert.Equal("关闭", Label("SoundText"));
        Start("game");
        Do("tap 7 7");
        Assert.Equal(1, Stones());
        Assert.DoesNotContain("sound played", output.ToString());
    }

    [Fact]
    public void MoveModeIsSavedAndRestored()
    {
        Start("setting");
        Do("click ModeTab", "click GoMode1");
        Assert.Equal(1, Setting.GoMode);
        // Setting the cached value back to -1 makes Setting.GoMode read the saved pref again, so
        // the later checks show that the choice survives a reload.
        Setting._GoMode = -1;
        Start("setting");
        Do("click ModeTab");
        Assert.Equal("关闭", GameObject.Find("GoMode0").transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal("开启", GameObject.Find("GoMode1").transform.Find("Text").GetComponent<Text>().text);
        Assert.Equal(1, Setting.GoMode);
    }

    [Fact]
    public void TabsShowOnePageAndAreRestored()
    {
        Start("setting");
        Do("click ModeTab");
        // Only the chosen page is active, and GameObject.Find returns null for an inactive object.
        Assert.Null(GameObject.Find("SoundPage"));
        Assert.NotNull(GameObject.Find("ModePage"));
        Assert.Equal(Color.yellow, GameObject.Find("ModeTab").transform.Find("Text").GetComponent<Text>().color);
        Assert.Equal(Color.white, GameObject.Find("SoundTab").transform.Find("Text").GetComponent<Text>().color);
        // Reopening the page keeps the mode tab chosen, so the sound page stays hidden.
        Start("setting");
        Assert.Null(GameObject.Find("SoundPage"));
    }

    [Fact]
    public void DirectPlacing()
    {
        Game.isWhiteComputer = false;
        Start("game", "GoMode", 1);
        // The second tap on 7,7 hits a taken point and "tap 15 3" lies off the board; both are
        // ignored, so white's stone ends up at 0,14.
        Do("tap 7 7", "tap 7 7", "tap 15 3", "tap 0 14");
        Assert.Equal('X', At(7, 7));
        Assert.Equal('O', At(0, 14));
        Assert.Equal(2, Stones());
    }

    [Fact]
    public void EnlargePlacing()
    {
        Game.isWhiteComputer = false;
        Start("game", "GoMode", 0);
        Transform camera = Camera.main.transform;
        float outZ = camera.position.z;
        // In mode 0 the first tap only zooms: the camera halves its distance and centres at -6,-6
        // rather than the point's own -7,-7, and no stone is placed.
        Do("tap 0 0");
        Assert.Equal(new Vector3(-6, -6, outZ / 2), camera.position);
        // A drag of -144 pixels moves the zoomed camera 2 units, from x -6 to -4, checked to 3
        // decimal places.
        Do("drag -144 0");
        Assert.Equal(-4, camera.position.x, 3);
        Do("tap 3 1");
        Assert.Equal('X', At(3, 1));
        Assert.Equal(outZ, camera.position.z);
        // The tap at 7,7 zooms in again and back only zooms out, so the game does not quit and no
        // second stone appears.
        Do("tap 7 7", "back");
        Assert.Equal(outZ, camera.position.z);
        Assert.False(PlayerLoop.quit);
        Assert.Equal(1, Stones());
    }

    [Fact]
    public void FiveInARowWinsAndDrawsTheLine()
    {
        Game.isWhiteComputer = false;
        Start("game", "GoMode", 1);
        // Black fills row 7 from column 3 to 7 while white fills row 8. Black's fifth stone ends
        // the game, so white's last tap is ignored and 9 stones remain. The line runs from the
        // last stone back to the far end.
        Do("tap 3 7", "tap 3 8", "tap 4 7", "tap 4 8", "tap 5 7", "tap 5 8", "tap 6 7", "tap 6 8", "tap 7 7", "tap 7 8");
        Assert.True(Game.finished);
        Assert.Contains("line: 7,7 to 3,7", Player.Show());
        Assert.Equal(9, Stones());
    }

    [Fact]
    public void WeakEngineAnswersAtOnceAndOpensAtTheCentre()
    {
        // Level 2 answers within the tap itself, with no wait, and the turn passes back to black
        // (sdPlayer 0).
        Start("game", "GoMode", 1, "level", 2);
        Do("tap 3 3");
        Assert.Equal(2, Stones());
        Assert.Equal(0, Game.sdPlayer);
        // With the computer on black and the board empty, starting the game makes the computer
        // open at the centre.
        Game.isBlackComputer = true;
        Game.isWhiteComputer = false;
        Start("game");
        Assert.Equal('X', At(7, 7));
        Assert.Equal(1, Stones());
    }

    [Fact]
    public void StrongEngineGetsTheProtocol()
    {
        // The level 5 engine is driven by text commands, collected in
        // GameActivity.current.commands. The first human move sends the whole board, with 2
        // marking the human's stone at 7,7. The next move sends only a TURN line.
        Start("game", "GoMode", 1, "level", 5, "LevelMatching", 0);
        Do("tap 7 7", "tap 3 3");
        Assert.Equal(new[] { "START 15", "RESTART", "BOARD", "7,7,2", "DONE", "TURN 3,3", "INFO timeout_turn 300" }, GameActivity.current.commands);
        Assert.Equal(4, Stones());
        GameActivity.current.commands.Clear();
        // After Again the game restarts, so the next tap sends a fresh RESTART and BOARD instead
        // of TURN; GetRange skips the first command sent after the clear.
        Do("click Again", "tap 3 3");
        Assert.Equal(new[] { "RESTART", "BOARD", "3,3,2", "DONE" }, GameActivity.current.commands.GetRange(1, 4));
        Assert.Equal(2, Stones());
    }

    [Fact]
    public void NewGamePanel()
    {
        Start("game", "GoMode", 1, "level", 5);
        // The panel opens with the human on black and the computer on white, and each colour
        // button swaps the two labels.
        Do("click New");
        Assert.Equal("棋手", Label("BlackText"));
        Assert.Equal("电脑", Label("WhiteText"));
        Do("click Black");
        Assert.Equal("电脑", Label("BlackText"));
        Assert.Equal("棋手", Label("WhiteText"));
        Do("click White");
        Assert.Equal("棋手", Label("BlackText"));
        Assert.Equal("电脑", Label("WhiteText"));
        Do("click Cancel");
        Assert.Null(GameObject.Find("NewPanel"));
        // Ok after two moves clears the board, closes the panel and leaves the score at 1280.
        Do("tap 7 7", "tap 3 3", "click New", "click Ok");
        Assert.Equal(1280, Game.score);
        Assert.Equal(0, Stones());
        Assert.Null(GameObject.Find("NewPanel"));
    }

    [Fact]
    public void UndoTakesBackTwoStones()
    {
        Start("game", "GoMode", 1, "level", 5);
        // Undo removes one stone at once and the second one after a one-second wait, so 4 stones
        // become 3 and then 2.
        Do("tap 7 7", "tap 3 3", "click Undo");
        Assert.Equal(3, Stones());
        Do("wait 1");
        Assert.Equal(2, Stones());
        Game.isBlackComputer = true;
        Game.isWhiteComputer = false;
        // When only the computer's opening stone is on the board, Undo leaves it in place, so
        // black stays at 7,7 and the human's tap puts white at 3,3.
        Start("game", "level", 5);
        Do("click Undo", "wait 1", "tap 3 3");
        Assert.Equal('X', At(7, 7));
        Assert.Equal('O', At(3, 3));
        Game.isBlackComputer = false;
        Game.isWhiteComputer = true;
        // Level 2 refuses to undo and shows a message, so both stones stay.
        Start("game", "level", 2);
        Do("tap 7 7", "click Undo", "wait 1");
        Assert.Equal(2, Stones());
        Assert.Contains("Message: 只有高等级才能悔棋哦！", Player.Show());
    }

    [Fact]
    public void HintPlacesTheSideToMoveThenTheComputerAnswers()
    {
        Start("game", "level", 2);
        // The hint plays the black human's move at the centre, then the level 2 computer answers
        // at once and the turn returns to black.
        Do("click Prompt");
        Assert.Equal('X', At(7, 7));
        Assert.Equal(2, Stones());
        Assert.Equal(0, Game.sdPlayer);
    }

    [Fact]
    public void LevelDropdownAndMatching()
    {
        Start("game");
        // With level matching on, choosing entry 2 leaves the level at 4; after the click turns
        // matching off, the same choice sets and saves level 2.
        Do("choose Level 2");
        Assert.Equal(4, Game.level);
        Do("click LevelMatching", "choose Level 2");
        Assert.Equal(2, Game.level);
        Assert.Equal(2, PlayerPrefs.GetInt("level", 0));
        // Turning matching back on and ending a game with Again sets level 3 and moves the
        // dropdown to entry 2.
        Do("click LevelMatching", "tap 7 7", "tap 3 3", "click Again");
        Assert.Equal(3, Game.level);
        Assert.Equal(2, GameObject.Find("Level").GetComponent<Dropdown>().value);
    }

    [Fact]
    public void ScoreAndTheAbandonedGamePenalty()
    {
        Start("game", "GoMode", 1, "LevelMatching", 0);
        // Again after two moves sets the score to 1270, which is both shown and saved.
        Do("tap 7 7", "tap 3 3", "click Again");
        Assert.Equal("积分:1270", Label("Score"));
        Assert.Equal(1270, PlayerPrefs.GetInt("score", 0));
        Do("tap 7 7", "tap 3 3");
        // Reloading the game scene with moves on the board lowers the score again, from 1270 to
        // 1240; reloading an empty board leaves it unchanged.
        Start("game");
        Assert.Equal("积分:1240", Label("Score"));
        Start("game");
        Assert.Equal(1240, Game.score);
    }

    [Fact]
    public void ShareWritesAPngAndHandsItOn()
    {
        Start("game");
        Do("click Share");
        // Substring(14) drops the "image shared: " prefix, leaving the path of the written file.
        string path = output.ToString().Split('\n').First(l => l.StartsWith("image shared: ")).Substring(14);
        Assert.StartsWith(Application.persistentDataPath, path);
        byte[] png = File.ReadAllBytes(path);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[0..4]);
    }

    [Fact]
    public void AboutLocksTheBoardAndTimedBoxesHide()
    {
        Start("game", "GoMode", 1);
        // While the About box is open, the board ignores taps.
        Do("click About", "tap 7 7");
        Assert.Contains("Message: 示例游戏 © games.example", Player.Show());
        Assert.Equal(0, Stones());
        Do("click PositiveButton", "tap 7 7");
        Assert.Equal(2, Stones());
        // A prompt message is still shown after 2 seconds and is gone after 4.
        Base.PromptMessage("提示");
        Do("wait 2");
        Assert.Contains("Message: 提示", Player.Show());
        Do("wait 2");
        Assert.DoesNotContain("提示", Player.Show());
        Base.PromptMessage("提示");
        // An About box opened over a prompt stays open when the prompt's time runs out.
        Do("click About", "wait 4");
        Assert.Contains("Message: 示例游戏 © games.example", Player.Show());
    }

    [Fact]
    public void Leaving()
    {
        Start("game");
        Do("click Back");
        Assert.Equal("enter", PlayerLoop.sceneName);
        Start("game");
        Do("click Quit");
        Assert.True(PlayerLoop.quit);
        // Quit is reset here so that the last check counts only the back key.
        PlayerLoop.quit = false;
        Start("game");
        Do("back");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void GradientColoursFromBottomToTop()
    {
        Gradient gradient = new GameObject("Label").AddComponent<Gradient>();
        VertexHelper helper = new VertexHelper();
        // The vertices sit at heights 10, -10 and 0: the top one gets white, the bottom one black,
        // and the middle one half way, where 255 × 0.5 = 127.5 is kept as 127.
        foreach (float y in new[] { 10f, -10f, 0f })
        {
            helper.AddVert(new UIVertex { position = new Vector3(0, y, 0) });
        }
        gradient.ModifyMesh(helper);
        UIVertex v = new UIVertex();
        helper.PopulateUIVertex(ref v, 0);
        Assert.Equal(new Color32(255, 255, 255, 255), v.color);
        helper.PopulateUIVertex(ref v, 1);
        Assert.Equal(new Color32(0, 0, 0, 255), v.color);
        helper.PopulateUIVertex(ref v, 2);
        Assert.Equal(127, v.color.r);
    }
}
