/*
 * Entry-scene controller: it sets the static Game side flags before loading the game scene, opens
 * settings, the forum and the about box, and on Start may put up an update prompt in place of
 * normal use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏入口
/// </summary>
public class Enter : Base
{
    /// <summary>
    /// 消息框
    /// </summary>
    public Message message;

    /// <summary>
    /// 更新游戏
    /// </summary>
    void UpdateGame()
    {
        // The box has a button, a 60 second time, type 1 and OnAddQQButton as its click handler;
        // because it has a button, Message waits for a click instead of hiding itself.
        message.ShowMessage("请加入QQ群:100000000获取最新版本！", "确定", new Vector2(0, 0), 60, 1, OnAddQQButton);
        // Removes only this Enter component, so its Update stops, including the inherited Escape
        // handling, while the prompt stays on screen.
        Destroy(this);
    }

    // Use this for initialization
    void Start()
    {
        //从发布时间推测一年过期 
        System.DateTime time = new System.DateTime(2017, 9, 1);
        if ((System.DateTime.Now - time).Days > 365)
        {
            UpdateGame();
        }
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                int result = jo.Call<int>("UnityStart");
                // Any result other than this exact constant from the activity's UnityStart call
                // leads to the update prompt.
                if (result != 342394792)
                {
                    UpdateGame();
                }
            }
        }
    }

    /// <summary>
    /// 单机游戏按钮,玩家对战电脑以游戏界面中的“先手”按钮决定是否让电脑先手
    /// </summary>
    public void OnSingePlayerGameButton()
    {
        // Black moves first, so the human opens and the computer answers as white.
        Game.isBlackComputer = false;
        Game.isWhiteComputer = true;
        Application.LoadLevel("game");
    }

    /// <summary>
    /// 双人游戏按钮 
    /// </summary>
    public void OnDoublePlayerGameButton()
    {
        Game.isBlackComputer = false;
        Game.isWhiteComputer = false;
        Application.LoadLevel("game");
    }



    /// <summary>
    /// 关于
    /// </summary>
    public override void About()
    {
        message.ShowMessage("作者:李明\n版本号:" + Application.version + "\n版权所有 严禁破解", "确定");
    }

    /// <summary>
    /// 访问论坛
    /// </summary>
    public void OnForumButton()
    {
        Application.OpenURL("http://forum.example/forum.php?mod=forumdisplay&fid=36");
    }

    /// <summary>
    /// 访问设置界面
    /// </summary>
    public void OnSettingButton()
    {
        SceneManager.LoadScene("setting");
    }
}
