/*
 * Types a dialogue line into a UI Text one character every 0.05 s, so a 20-character line takes 1
 * s. The first instance to wake becomes the shared DLG.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dialogue : MonoBehaviour
{
    public static Dialogue DLG;
    public string curDlg;
    public Text dlgTxt;
    AudioSource source;
    public void Awake()
    {
        if(DLG == null)
        {
            DLG = this;
        }
    }

    public void UpdateDlg()
    {
        // Stops any line still being typed, so two lines never interleave.
        StopAllCoroutines();
        StartCoroutine(WriteDlg(curDlg));
    }

    public void UpdateDlg(string newDlg)
    {
        curDlg = newDlg;
        StopAllCoroutines();
        StartCoroutine(WriteDlg(curDlg));
    }

    IEnumerator WriteDlg(string dlg)
    {
        dlgTxt.text = string.Empty;
        for (int i = 0; i < dlg.Length; i++)
        {
            dlgTxt.text += dlg[i];
            yield return new WaitForSeconds(0.05f);
        }
    }
}
