/*
 * Looks up Transforms in a Unity scene hierarchy by name, optionally filtered by a predicate,
 * builds slash-separated paths from the root, and writes strings (and optionally a color) into UI
 * Text components. One lazily created instance is reached through the static Instance property.
 * Each read of that property clears the shared static haveFound flag before returning the
 * instance. The search methods recurse through child Transforms, and the SetText overloads quietly
 * do nothing when the target or its Text component is missing.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class FindchildWithCondition
{
    /// <summary>
    /// Applied only to a Transform whose name already matches; returning false skips that
    /// candidate, but its descendants are still searched.
    /// </summary>
    public delegate bool Condition(Transform tra);
    private static bool haveFound = false;
    private static FindchildWithCondition _instance;
    public static FindchildWithCondition Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FindchildWithCondition();
            }
            // Reset on every access, so a search started through Instance begins with the flag
            // cleared.
            haveFound = false;
            return _instance;
        }
    }
    /// <summary>
    /// 深度优先遍历，符合条件执行回调
    /// </summary>
    public Transform FindChild(Transform parent,string childName,Condition condition)
    {
        if(haveFound)
            return null;
        // All direct children are checked before any subtree, so a matching child wins over a
        // deeper match: with children A and B, where B matches and A has a matching grandchild, B
        // is returned.
        for (int i = 0; i < parent.childCount; i++)//第一次遍历所有第一级子物体
        {
            Transform child = parent.GetChild(i);
            if (child.name == childName && condition(child))
            {
                return child;
            }
        }

        // Recurses into each child in index order and returns the first hit, so below the first
        // level the search is depth-first.
        for (int i = 0; i < parent.childCount; i++)//第二次遍历所有第一级子物体的子物体
        {
            Transform child = parent.GetChild(i);
            Transform t = FindChild(child,childName,condition);
            if (t != null)
            {
                return t;
            }
        }
        return null;
    }
    //递归查找子物体     
    public Transform FindChild(Transform chiledparent, string childname)
    {
        // Transform.Find tries a direct child (or a slash path) first; only when that fails does
        // the loop descend into each child in turn.
        Transform child = chiledparent.Find(childname);
        if (child != null)
        {
            return child;
        }
        for (int i = 0; i < chiledparent.childCount; i++)
        {
            child = FindChild(chiledparent.GetChild(i), childname);
            if (child != null)
            {
                return child;
            }
        }
        return null;
    }
    //递归获取子对象全路径
    public string GetPath(Transform _tra)
    {
        // Walks up to the root, prepending each parent's name and a slash; for Label under Button
        // under Canvas the result is "Canvas/Button/Label".
        var str = new StringBuilder(_tra.name);
        Transform curpar = _tra;
        string separator = ("/");
        while (curpar.parent != null)
        {
            curpar = curpar.parent;
            str.Insert(0, curpar.name + separator);
        } 

        return str.ToString();
    }


    /// <summary>
    /// 设置ui的text
    /// </summary>
    public void SetText(Transform parent,string childPath,string value)
    {
        // childPath is resolved relative to parent, so it may contain slashes to reach nested
        // children.
        Transform child = parent.Find(childPath);
        if (child)
        {
            Text text = child.GetComponent<Text>();
            if (text)
            {
                text.text = value;
            }
        }
    }
    /// <summary>
    /// 直接设置全称路径
    /// </summary>
    public void SetText(string fullPath, string value)
    {
        GameObject child = GameObject.Find(fullPath);
        if (child)
        {
            Text text = child.GetComponent<Text>();
            if (text)
            {
                text.text = value;
            }
        }
    }


    /// <summary>
    /// 直接设置全称路径和颜色
    /// </summary>
    public void SetText(Transform parent, string childPath, string value,Color color)
    {
        Transform child = parent.Find(childPath);
        if (child)
        {
            Text text = child.GetComponent<Text>();
            if (text)
            {
                text.text = value;
                text.color = color;
            }
        }
    }
}
