/*
 * Tab strip: each child button of this object shows the view with the same index and turns its own
 * label yellow. The chosen index is kept in a static dictionary keyed by the active scene index,
 * so returning to a scene in the same run reopens its last tab; it is not saved between runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// page...
/// </summary>
public class Tab : MonoBehaviour
{
    /// <summary>
    /// 当前场景中Tab的哪个下标被启用 
    /// </summary>
    private static Dictionary<int, int> tabIndex = new Dictionary<int, int>();
    /// <summary>
    /// 指向page的背景框
    /// </summary>
    public GameObject[] viewArray;

    /// <summary>
    /// 存储page按钮的文本
    /// </summary>
    private List<Text> childButtonTextList = new List<Text>();

    void Start()
    {
        // Only as many buttons as there are both views and children are wired; extra children get
        // no listener and no colour change.
        for (int i = 0; i < Mathf.Min(viewArray.Length, transform.childCount); i++)
        {
            // Copied so each listener keeps its own index.
            int index = i;
            Button button = transform.GetChild(i).GetComponent<Button>();
            Text childButtonText = button.transform.Find("Text").GetComponent<Text>();
            childButtonTextList.Add(childButtonText);
            button.onClick.AddListener(() =>
             {
                 SetInfo(index);
                 SetTabIndex(index);
             });
        }
        // With no saved entry for this scene, the first tab opens.
        SetInfo(GetTabIndex());
    }

    private void SetInfo(int index)
    {
        SetView(index);
        SetColor(index);
    }

    private void SetTabIndex(int index)
    {
        int sceneIndex = MySceneManager.getActiveSceneIndex();
        if (tabIndex.ContainsKey(sceneIndex))
        {
            tabIndex[sceneIndex] = index;
        }
        else
        {
            tabIndex.Add(sceneIndex, index);
        }
    }

    public int GetTabIndex()
    {
        int sceneIndex = MySceneManager.getActiveSceneIndex();        
        if(tabIndex.ContainsKey(sceneIndex))
        {
            return tabIndex[sceneIndex];
        }
        return 0;
    }

    private void SetView(int index)
    {      
        for (int i = 0; i < viewArray.Length; i++)
        {
            // Null view slots are skipped, so a tab can exist without a view.
            if (viewArray[i] != null)
            {
                if (i == index)
                {
                    viewArray[i].SetActive(true);
                    continue;
                }
                viewArray[i].SetActive(false);
            }
        }
    }

    private void SetColor(int index)
    {
        for (int i = 0; i < childButtonTextList.Count; i++)
        {
            if (i == index)
            {
                childButtonTextList[i].color = Color.yellow;
                continue;
            }
            childButtonTextList[i].color = Color.white;
        }
    }
}
