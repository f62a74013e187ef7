/*
 * Shows or hides the music and effect objects from the saved Setting flags, keeps a static
 * instance, and plays the move clip on request.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

    // Use this for initialization
    private void Awake() {
        // Reloads the flags here so Start sees the stored values whether or not Setting has run
        // yet.
        Setting.GetPlayerPrefsInfo();
    }
    void Start() {
        instance = this;
        BgmGameObject.SetActive(Setting.isBgmOpen);
        SoundGameObject.SetActive(Setting.isSoundOpen);
    }

    public static Sound instance;
    public static soundName moveSound;
    public AudioSource go;
    public GameObject BgmGameObject;
    public GameObject SoundGameObject;

    public enum soundName { go = 1, win };

    /// <summary>
    /// Only soundName.go plays anything; win and other values do nothing.
    /// </summary>
    public void Play(soundName name) {
        switch (name) {
            case soundName.go:
                go.Play();
                break;
        }
    }
}
