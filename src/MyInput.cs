/*
 * Input wrappers that reject a press when the first touch lies over a UI element, so taps on
 * buttons don't also reach the board.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 输入事件,对输入进行了修改
/// </summary>
public class MyInput
{
    public static bool GetMouseButtonDown(int button)
    {
        if (Input.GetMouseButtonDown(button))
        {            
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                return false;
            }
            return true;
        }
        return false;
    }

    public static bool IsPointerOverGameObject(int index)
    {
        if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
        {
            return true;
        }
        return false;
    }
}
