/*
 * Makes a set of buttons act as one choice. The chosen button's label reads open and the others
 * read closed. The choice is saved in PlayerPrefs under groupName, and Awake restores it so the
 * group reopens as it was left. Listeners on onValueChange receive each new index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 按钮组...
/// </summary>
public class ButtonGroup : MonoBehaviour
{
    /// <summary>
    /// 代理,当切换按钮组时通知其他界面刷新该按钮组关联的数据 
    /// </summary>
    /// <param name="index">组在当前场景中的位置</param>
    public delegate void OnValueChange(int index);
    /// <summary>
    /// 按钮组名称,需要为每一个按钮组指定一个不同的名称
    /// </summary>
    public string groupName = "GoMode";

    /// <summary>
    /// 按钮列表
    /// </summary>
    public Button[] buttonArray;

    /// <summary>
    /// 按钮的文本数组
    /// </summary>
    private Text[] buttonTextArray;
    /// <summary>
    /// Invoked from OpenOne, including the restore in Awake, so a handler assigned after Awake
    /// misses the initial value.
    /// </summary>
    public OnValueChange onValueChange = null;

    /// <summary>
    /// 初始化按钮文本,记录按钮的文本数组
    /// </summary>
    void Awake()
    {
        buttonTextArray = new Text[buttonArray.Length];
        for (int i = 0; i < buttonTextArray.Length; i++)
        {
            buttonTextArray[i] = buttonArray[i].transform.Find("Text").GetComponent<Text>();
        }
        if (string.IsNullOrEmpty(groupName))
        {
            // Only reached when groupName is cleared in the inspector, since the field defaults to
            // a non-empty key; the object name then serves as the PlayerPrefs key.
            groupName = transform.name;
        }
        OpenOne(GetIndex());
    }

    /// <summary>
    /// 将按钮列表中的按钮一一绑定开启与关闭其他按钮的事件
    /// </summary>
    void Start()
    {
        for (int i = 0; i < buttonArray.Length; i++)
        {
            // Copies the loop variable so each listener captures its own index rather than the
            // final value of i.
            int index = i;
            buttonArray[i].onClick.AddListener(() =>
            {
                OpenOne(index);
                SaveIndex(index);
            });
        }
    }

    /// <summary>
    /// 保存游戏上一次退出该button组所处的状态
    /// </summary>
    /// <param name="index"></param>
    private void SaveIndex(int index)
    {
        PlayerPrefs.SetInt(groupName, index);
    }

    private int GetIndex()
    {
        return PlayerPrefs.GetInt(groupName, 0);
    }

    /// <summary>
    /// Lets other code read a group's saved choice by key without an instance; a missing key gives
    /// 0, the first button.
    /// </summary>
    public static int GetIndex(string groupName)
    {
        return PlayerPrefs.GetInt(groupName, 0);
    }

    private void OpenOne(int index)
    {
        for (int i = 0; i < buttonTextArray.Length; i++)
        {
            if (i == index)
                buttonTextArray[i].text = "开启";
            else
                buttonTextArray[i].text = "关闭";
        }
        if (onValueChange != null)
        {
            onValueChange(index);
        }
    }
}
