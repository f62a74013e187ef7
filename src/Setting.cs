/*
 * Keeps the music and sound-effect on/off flags and a play-mode index in static fields that other
 * scripts read, saving the flags in PlayerPrefs with 1 for on and 0 for off. Start loads the saved
 * flags, writes them into the BgmText and SoundText labels, and hooks the mode button group so
 * each selection is stored in GoMode. The button handlers flip a flag, refresh its label when it
 * is found, and save the new value at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Setting : MonoBehaviour {
    public ButtonGroup goModeGroup;
    /// <summary>
    /// -1 means not yet loaded, so the first read of GoMode fetches the saved index; setting -1
    /// makes the next read fetch it again.
    /// </summary>
    public static int _GoMode = -1;
    public static int GoMode {
        get {
            if (_GoMode == -1) _GoMode = ButtonGroup.GetIndex("GoMode");
            return _GoMode;
        }
        set {
            _GoMode = value;
        }
    }

    void Start() {
        GetPlayerPrefsInfo();
        ShowSetting();

        goModeGroup.onValueChange = (index) => {
            GoMode = index;
        };
    }
    public static bool isBgmOpen = true;
    public static bool isSoundOpen = true;
    public static void GetPlayerPrefsInfo() {
        // A missing key defaults to 1, so both start on; any stored value other than 0 counts as
        // on.
        isBgmOpen = PlayerPrefs.GetInt("isBgmOpen", 1) == 0 ? false : true;
        isSoundOpen = PlayerPrefs.GetInt("isSoundOpen", 1) == 0 ? false : true;
    }
    private void ShowSetting() {
        // Unlike the button handlers, this has no null check, so both labels must be present and
        // active when Start runs.
        Text text = GameObject.Find("BgmText").GetComponent<Text>();
        if (isBgmOpen) text.text = "开启";
        else text.text = "关闭";

        text = GameObject.Find("SoundText").GetComponent<Text>();
        if (isSoundOpen) text.text = "开启";
        else text.text = "关闭";
    }

    public void OnBgmButton() {
        isBgmOpen = !isBgmOpen;
        GameObject textObject = GameObject.Find("BgmText");
        // The flag is still toggled and saved even when the label is not found.
        if (textObject != null) {
            Text text = textObject.GetComponent<Text>();
            if (isBgmOpen) text.text = "开启";
            else text.text = "关闭";
        }
        PlayerPrefs.SetInt("isBgmOpen", isBgmOpen ? 1 : 0);
    }
    public void OnSoundButton() {
        isSoundOpen = !isSoundOpen;
        GameObject textObject = GameObject.Find("SoundText");
        if (textObject != null) {
            Text text = textObject.GetComponent<Text>();
            if (isSoundOpen) text.text = "开启";
            else text.text = "关闭";
        }
        PlayerPrefs.SetInt("isSoundOpen", isSoundOpen ? 1 : 0);
    }
}
