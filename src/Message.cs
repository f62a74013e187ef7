using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 消息框
/// </summary>
public class Message : MonoBehaviour
{
    #region 属性

    /// <summary>
    /// 代理,事件类型
    /// </summary>
    public delegate void OnClickButton();
    /// <summary>
    /// 点击正面按钮后的事件
    /// </summary>
    public OnClickButton onClickButton = null;
    /// <summary>
    /// 点击反面按钮后的事件
    /// </summary>
    public OnClickButton onNegativeClickButton = null;
    #endregion

    #region 字段

    /// <summary>
    /// 消息框的按钮预制
    /// </summary>
    private GameObject button;
    /// <summary>
    /// Stays null when there is no PositiveButton child, so ShowMessage with a label needs that
    /// child.
    /// </summary>
    private Text buttonName;
    /// <summary>
    /// 消息框文字
    /// </summary>
    private Text text;
    /// <summary>
    /// 消息框的矩形        
    /// </summary>
    private RectTransform r;
    #endregion

    #region 方法

    #region Unity生命周期方法

    void Awake()
    {
        text = gameObject.transform.Find("Text").GetComponent<Text>();
        r = gameObject.GetComponent<RectTransform>();
        Transform positiveButton = gameObject.transform.Find("ButtonList").Find("PositiveButton");
        if (positiveButton != null)
        {
            button = positiveButton.gameObject;
            buttonName = button.transform.Find("Text").GetComponent<Text>();
        }
    }

    #endregion

    #region 按钮单击事件

    /// <summary>
    /// Hiding means moving the box far off screen; it stays active so the same object can be
    /// reused.
    /// </summary>
    public void OnClick()
    {
        //设置消息框的位置
        r.anchoredPosition = new Vector2(-10000, -10000);

        if (onClickButton != null)
        {
            onClickButton();
        }
    }

    public void OnNegativeClick()
    {
        //设置消息框的位置
        r.anchoredPosition = new Vector2(-10000, -10000);


        if (onNegativeClickButton != null)
        {
            onNegativeClickButton();
        }
    }
    #endregion

    #region 获取器和设置器

    public Text GetText()
    {
        return text;
    }

    public RectTransform GetRectTransform()
    {
        return r;
    }
    #endregion

    #region 消息框的显示与隐藏

    /// <summary>
    /// 显示消息
    /// </summary>
    /// <param name="message">显示的文字</param>
    /// <param name="buttonName">按钮文本</param>    
    /// <param name="time">隐藏前等待时间</param>    
    /// <param name="type">消息类型，1为确认，2为取消</param>
    /// <param name="onClickButton">按钮单击的响应函数</param>
    public void ShowMessage(string message, string buttonName, Vector2 position, float time, int type = 0, OnClickButton onClickButton = null, OnClickButton onNegativeClickButton = null)
    {
        //更新文字
        text.text = message;
        // 56 is padding around the text. A button adds another 148 of height.
        float height = text.preferredHeight + 56;
        if (buttonName != string.Empty)
        {
            //启用该按钮
            height += 148;
            button.SetActive(true);
            this.buttonName.text = buttonName;
        }
        else if (button != null)
        {
            button.SetActive(false);
        }
        //设置消息框大小
        r.sizeDelta = new Vector2(r.sizeDelta.x, height);
        //设置消息框的位置
        r.anchoredPosition = position;

        // A new box replaces the shown one, so that box's pending hide is dropped. Only boxes
        // without a button hide on their own; a box with a button waits for a click.
        CancelInvoke("Sleep");
        if (buttonName == string.Empty)
        {//消息没有按钮,只需一段时间后关闭消息框
            Invoke("Sleep", time);
        }

        // type 2 shows the negative button, and any other value hides it.
        Transform negativeButton = gameObject.transform.Find("ButtonList").Find("NegativeButton");
        if (type == 2)
        {
            if (negativeButton != null)
                negativeButton.gameObject.SetActive(true);
        }
        else if (negativeButton != null)
        {
            negativeButton.gameObject.SetActive(false);
        }
        // Both callbacks are replaced on every call, so leaving one null clears the handler from
        // the previous message.
        if (onClickButton != null)
        {
            this.onClickButton = onClickButton;
        }
        else
        {
            this.onClickButton = null;
        }
        if (onNegativeClickButton != null)
        {
            this.onNegativeClickButton = onNegativeClickButton;
        }
        else
        {
            this.onNegativeClickButton = null;
        }
    }

    /// <summary>
    /// 隐藏消息框
    /// </summary>
    private void Sleep()
    {
        //设置消息框的位置
        r.anchoredPosition = new Vector2(-10000, -10000);
    }

    /// <summary>
    /// 延迟隐藏消息框
    /// </summary>
    /// <param name="time">延迟时间</param>
    public void InvokeSleep(float time)
    {
        Invoke("Sleep", time);
    }
    #endregion

    #region ShowMessage重载
    /// <summary>
    ///  显示消息
    /// </summary>
    /// <param name="message">显示的文字</param>
    /// <param name="buttonName">按钮文本</param>
    /// <param name="time">隐藏前等待时间</param>
    public void ShowMessage(string message, string buttonName, float time)
    {
        // Without a position the box is centred at anchored (0, 0).
        ShowMessage(message, buttonName, new Vector2(0, 0), time, 0, null, null);
    }

    /// <summary>
    /// 显示消息
    /// </summary>
    /// <param name="message">显示的文字</param>
    /// <param name="buttonName">按钮文本</param>
    public void ShowMessage(string message, string buttonName)
    {
        // A default of 3 seconds only matters if buttonName is empty.
        ShowMessage(message, buttonName, 3f);
    }

    /// <summary>
    /// 显示消息
    /// </summary>
    /// <param name="message">显示的文字</param>
    /// <param name="position">位置</param>
    public void ShowMessage(string message, Vector2 position)
    {
        // A message placed at a position without a button hides after 1 second.
        ShowMessage(message, string.Empty, position, 1, 0, null, null);
    }

    /// <summary>
    ///  显示消息
    /// </summary>
    /// <param name="message">显示的文字</param>
    /// <param name="time">隐藏前等待时间</param>
    public void ShowMessage(string message, float time)
    {
        ShowMessage(message, string.Empty, time);
    }

    /// <summary>
    /// 显示消息
    /// </summary>
    /// <param name="message">显示的文字</param>
    public void ShowMessage(string message)
    {
        ShowMessage(message, string.Empty);
    }
    #endregion
    #endregion
}
