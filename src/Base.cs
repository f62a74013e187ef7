/*
 * Shared menu behaviour for scene scripts: a static instance set in Awake, Escape-to-quit checked
 * each frame, scene loading by name, external links, and prompts routed through
 * UI.instance.message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Base类,作为enter的父类存在 
/// </summary>
public class Base : MonoBehaviour
{
    //Base的实例,控制UI的显示,由于Message控件是无法在Update中使用的,故其实例化放在Base类中
    public static Base instance;

    /// <summary>
    /// 进行一些初始化操作
    /// </summary>
    void Awake()
    {
        // Each Awake overwrites the static reference, so with several Base-derived objects loaded,
        // the last one to wake is the one other code reaches.
        instance = this;
    }

    void Update()
    {
        //按下ESC退出游戏
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // GetKeyDown is true only in the frame the key goes down, so one press triggers one
            // quit call.
            OnExitButton();
        }
    }

    /// <summary>
    /// 点击支付宝红包后的事件,打开支付宝拆红包
    /// </summary>
    public void AlipayReward()
    {
        Application.OpenURL("https://ds.alipay.com/?from=mobilecodec&scheme=alipays%3A%2F%2Fplatformapi%2Fstartapp%3FsaId%3D10000007%26clientVersion%3D3.7.0.0718%26qrcode%3Dhttps%253A%252F%252Fqr.alipay.com%252FREDPACKET_CODE%253F_s%253Dweb-other");
    }

    /// <summary>
    /// 点击加群后的事件,加入qq群
    /// </summary>
    public void OnAddQQButton()
    {
        Application.OpenURL("http://jq.qq.com/?_wv=1027&k=GROUP_KEY");
    }

    /// <summary>
    /// 排行榜
    /// </summary>
    public void Rank()
    {
        Application.LoadLevel("rank");
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void Back()
    {
        Application.LoadLevel("enter");//由于场景名称已定,故直接写场景名
    }

    /// <summary>
    ///  返回
    /// </summary>
    /// <param name="name">场景名称</param>
    [System.Obsolete("Back过期了,使用LoadScene")]
    public void Back(string name)
    {
        Application.LoadLevel(name);
    }
    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    /// <summary>
    /// 关于
    /// </summary>
    public virtual void About()
    {
        UI.instance.message.ShowMessage("作者:李明\n版本号:" + Application.version + "\n版权所有 严禁破解", "确定");
    }

    /// <summary>
    /// 退出游戏 
    /// </summary>
    public static void OnExitButton()
    {
        // Reaches the running Android activity through UnityPlayer.currentActivity and calls its
        // QuitGame method; the using blocks dispose both JNI wrappers after the call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("QuitGame");
            }
        }
    }

    /// <summary>
    /// 提示框提醒
    /// </summary>
    /// <param name="message">提示内容</param>
    public static void PromptMessage(string message)
    {
        // The one-argument overload passes an empty button name, so the box has no button and
        // hides itself after 3 seconds.
        UI.instance.message.ShowMessage(message);
    }

    /// <summary>
    /// 更多游戏
    /// </summary>
    public void MoreGame()
    {
        Application.OpenURL("https://www.taptap.com/developer/DEVELOPER_ID");
    }
}
