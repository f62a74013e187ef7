/*
 * Handles the game screen's buttons: level choice, the new-game panel with a player or computer
 * choice per colour, undo, hint, about box, screenshot sharing, quit and back. It works through
 * static fields on Game and keeps the level and the level-matching toggle in PlayerPrefs. Many
 * handlers set Game.openMessageBox to true and clear it later, often from a coroutine after a
 * short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI : MonoBehaviour {
    public GameObject NewPanel;
    public Dropdown LevelDropdown;
    public GameObject MovedPiece;
    public GameObject logo;
    public Toggle LevelMatchingToggle;

    public Message message;
    // Use this for initialization
    void Awake() {
        instance = this;
    }
    void Start() {
        // Level defaults to 4; the dropdown is zero-based, so level 4 selects index 3.
        Game.level = PlayerPrefs.GetInt("level", 4);
        LevelDropdown.value = Game.level - 1;

        int value = PlayerPrefs.GetInt("LevelMatching", 1);
        // Any stored value other than 1 leaves the toggle off; while it is on, the level cannot be
        // picked by hand.
        LevelMatchingToggle.isOn = value == 1 ? true : false;
        LevelDropdown.interactable = !LevelMatchingToggle.isOn;
    }
    public void OnValueChanged(int i) {
        // Converts the zero-based index to a level: index 0 becomes level 1.
        ++i;
        Game.level = i;
        PlayerPrefs.SetInt("level", Game.level);
    }
    public void onQuit() {
        Application.Quit();
    }
    /// <summary>
    /// Passed to the About message box as its button callback; clears openMessageBox 0.1 s later
    /// rather than at once.
    /// </summary>
    private void onClickButton() {
        StartCoroutine(WaitForSetOpenMessageBox());
    }
    public IEnumerator WaitForSetOpenMessageBox() {
        yield return new WaitForSeconds(0.1f);
        Game.openMessageBox = false;
    }
    public void Share() {
        Game.openMessageBox = true;
        StartCoroutine(WaitForShare());
    }
    public static UI instance = null;
    void CaptureCamera(string filename, Rect rect) {
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the current render target, so it must run after the frame is
        // rendered, which WaitForShare ensures.
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();

        // 最后将这些纹理数据，成一个png图片文件
        byte[] bytes = screenShot.EncodeToPNG();
        System.IO.File.WriteAllBytes(filename, bytes);
        Destroy(screenShot);
    }
    public IEnumerator WaitForShare() {
        // Waits, then reads the pixels once the frame is rendered.
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();

        // The name has one-second resolution, so two shares within the same second write the same
        // file.
        string imageFilePath = Application.persistentDataPath + "/Screenshot" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".png";
        CaptureCamera(imageFilePath, new Rect(0, 0, Screen.width, Screen.height));
        // Android only: calls OpenImage on the current Unity activity with the saved file's path.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call("OpenImage", imageFilePath);
            }
        }
        Game.openMessageBox = false;
    }
    public void About() {
        Game.openMessageBox = true;
        message.ShowMessage("示例游戏 © games.example", "确定", new Vector2(0, 0), 60, 1, onClickButton, null);
    }
    public void ShowSetting() {
        Text text = GameObject.Find("BlackText").GetComponent<Text>();
        if (Game.isBlackComputer) text.text = "电脑";
        else text.text = "棋手";

        text = GameObject.Find("WhiteText").GetComponent<Text>();
        if (Game.isWhiteComputer) text.text = "电脑";
        else text.text = "棋手";
    }
    public void NewButton() {
        Game.openMessageBox = true;
        NewPanel.SetActive(true);
        ShowSetting();      
    }
    /// <summary>
    /// Together with NewPanelBlack, keeps both colours from being computer at once: if White
    /// becomes computer while Black is computer, Black is flipped back to player. Black's flag is
    /// already cleared when it checks White, so the calls do not loop.
    /// </summary>
    public void NewPanelWhite() {
        Game.isWhiteComputer = !Game.isWhiteComputer;
        Text text = GameObject.Find("WhiteText").GetComponent<Text>();
        if (Game.isWhiteComputer) {
            text.text = "电脑";
            if (Game.isBlackComputer) NewPanelBlack();
        }
        else
            text.text = "棋手";
    }
    public void NewPanelBlack() {
        Game.isBlackComputer = !Game.isBlackComputer;

        Text text = GameObject.Find("BlackText").GetComponent<Text>();
        if (Game.isBlackComputer) {
            if (Game.isWhiteComputer)
                NewPanelWhite();
            text.text = "电脑";
        }
        else
            text.text = "棋手";
    }
    public void Again() {
        Game.openMessageBox = true;
        NewPanelOkButton();
    }
    public void NewPanelOkButton() {
        // When finished, the engine gets a timeout command and the game restarts after 0.1 s. In a
        // player-against-computer game past its first move, a new game counts as a loss:
        // onLoseGame sets finished and re-enters here, taking the first branch.
        if (Game.finished) {
            GobangAI.Instance.ImmediateInputCommand("INFO timeout_turn 10");
            Invoke("SetFinishedSwitchGo", 0.1f);
        }
        else if (Game.isBlackComputer != Game.isWhiteComputer && Game.moves > 1) {
            onLoseGame();
        }
        else {
            Invoke("SetFinishedSwitchGo", 0.1f);
        }
    }

    public void onLoseGame() {
        Game.finished = true;
        // Passes 0 when Black is the computer and 1 otherwise.
        Game.AddScore(Game.isBlackComputer ? 0 : 1);
        NewPanelOkButton();
    }
    public void SetFinishedSwitchGo() {

        Game.Init();

        NewPanel.SetActive(false);
    }
    public void NewPanelCancelButton() {
        NewPanel.SetActive(false);

        // Clears openMessageBox and finished after 0.1 s.
        StartCoroutine(WaitForSetFinished());
    }

    public IEnumerator WaitForSetFinished() {
        yield return new WaitForSeconds(0.1f);
        Game.openMessageBox = false;
        Game.finished = false;
    }

    public void Undo() {
        // Undo is refused while another undo runs, or while the computer is thinking outside a
        // network game; a weak engine outside a two-player game only shows a message.
        if (!UndoLock && (!Game.computerThinking || Game.isNetWorkGame)) {
            if (Game.isWeakEngine() && !Game.isDoublePlayer())
                message.ShowMessage("只有高等级才能悔棋哦！");
            else
                StartCoroutine(WaitForUndo(0));
        }
    }
    static bool UndoLock = false;
    /// <summary>
    /// Takes back two moves 0.5 s apart: i = 0 sets the lock and undoes once, and i = 1 undoes
    /// again, then clears the lock and calls SwitchGo.
    /// </summary>
    public IEnumerator WaitForUndo(int i) {
        if (i == 0)
            UndoLock = true;
        Game.instance.Undo();
        yield return new WaitForSeconds(0.5f);
        if (i < 1) StartCoroutine(WaitForUndo(i + 1));
        else {
            UndoLock = false;
            // The computer may be left to move, as when only its opening stone was taken back.
            Game.instance.SwitchGo();
        }
    }
    public void Prompt() {
        // A hint asks the engine to move for the current side; it is ignored while the computer is
        // already thinking.
        if (!Game.computerThinking) {
            Game.mustSendBoard = true;
            Game.isPrompt = true;
            Game.instance.TurnToComputer();
        }
    }

    public void LevelMatching() {
        // Turning matching off re-enables the level dropdown; the state is saved as 1 or 0.
        LevelDropdown.interactable = !LevelMatchingToggle.isOn;
        PlayerPrefs.SetInt("LevelMatching", LevelMatchingToggle.isOn ? 1 : 0);
    }

    public void Back() {
        SceneManager.LoadScene("enter");
    }
}
