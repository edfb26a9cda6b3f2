/*
 * A context-menu tool that copies local position and rotation from source's first 4800 children to
 * the children of target with the same index. Both transforms need at least 4800 children.
 */
using UnityEngine;

public class EditorCopyPaset : MonoBehaviour
{
    public Transform source;
    public Transform target;

    void Start()
    {
        
    }

    [ContextMenu("CopyPaste Transform")]
    public void CopyPasting()
    {
        Debug.Log("Processing . . .");
        int i = 0;
        while (i < 4800)
        {
            target.GetChild(i).localPosition = source.GetChild(i).localPosition;
            target.GetChild(i).localRotation = source.GetChild(i).localRotation;
            Debug.Log(i + "  Times");
            i++;
        }
    }
}
