/*
 * Shows the rating and keeps a persisted finished flag. Game clears the flag during a rated game
 * and sets it when the game ends or the board is cleared, so a flag still cleared on the next
 * Start means the last game was abandoned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 积分系统
/// </summary>
public class ScoreSystem : MonoBehaviour
{
    public static ScoreSystem instance;

    /// <summary>
    /// 分数文本 
    /// </summary>
    public Text ScoreText;

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Game.score = PlayerPrefs.GetInt("score", 1300);
        if(!isFinished())
        {
            // The abandoned game is charged 30 points once; resetting the flag keeps a later start
            // from charging again.
            Game.score -= 30;//扣除积分
            PlayerPrefs.SetInt("score", Game.score);
            setIsFinished(true);
        }
        SetScore();
    }

    public void SetScore()
    {
        ScoreText.text = "积分:" + Game.score;
    }

    /// <summary>
    /// 判断游戏是否结束
    /// </summary>
    /// <returns></returns>
    public static bool isFinished()
    {
        // Defaults to finished, so a fresh install is never charged.
        return PlayerPrefs.GetInt("finished", 1) == 0 ? false : true;
    }

    /// <summary>
    /// 设置游戏是否结束
    /// </summary>
    public static void setIsFinished(bool isFinished)
    {
        PlayerPrefs.SetInt("finished", isFinished ? 1 : 0);
    }
}
