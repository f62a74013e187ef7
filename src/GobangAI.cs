/*
 * Bridges Unity to a gobang engine in the Android Java layer. Start registers this instance and
 * sends "START 15", commands go out as calls on the current activity, and reply strings come back
 * to GobangOutputCommand. Replies set a shared ready flag or become the computer's move.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 五子棋AI类
/// </summary>
public class GobangAI : MonoBehaviour
{
	public static GobangAI Instance = null;
	/// <summary>
	/// Set true by an "OK" reply; nothing here resets it.
	/// </summary>
	public static bool isOk;

	// Use this for initialization
	void Start ()
	{
		Instance = this;
		GobangInputCommand ("START 15");
	}

	// 输入指令到Java层
	public void GobangInputCommand(string input)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				ca.Call("InputCommand", input);
			}
		}
	}

	// 立即输入指令到Java层
	public void ImmediateInputCommand(string input)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				ca.Call("ImmediateInputCommand", input);
			}
		}
	}

	// Java层调用函数
	void GobangOutputCommand(string output)
	{
		// Null or empty replies return early, before Contains would be called on them.
		switch(output)
		{
		case "":
		case null:
			return;
		default:
			break;
		}

		Debug.Log (output);
		if(output == "OK")
		{
			Debug.Log(output);
			isOk = true;
		}
		else if(output.Contains("UNKNOWN"))
		{
			Debug.Log("未知命令");
		}
		else if(output.Contains("ERROR"))
		{
			Debug.Log("错误！");
		}
		else if(output.Contains("DEBUG"))
		{
			Debug.Log("调试信息！");
		}
		else if(output.Contains(","))
		{
            string[] split = output.Split(',');
            // For "7,8" this calls ComputerGo(7, 8); int.Parse throws if either part is not a
            // whole number.
            if (split.Length == 2)
            {
                int x = int.Parse(split[0]);
                int y = int.Parse(split[1]);
                Game.instance.ComputerGo(x, y);
            }
		}
	}
}
