using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

//clickable links on popup
public class HrefManager : MonoBehaviour
{
    public List<HyperLinkDetails> hyperLinkDetails = new List<HyperLinkDetails>();         //list to have multiple links embedded in text

    // Subscribed on each enable, as OnDisable unsubscribes
    void OnEnable()
    {
        //the function it subscribes to
        this.gameObject.GetComponent<UnityEngine.UI.Extensions.TextPic>().onHrefClick.AddListener(OnHrefClick);
    }

    private void OnDisable()
    {
        //function unsubscription
        this.gameObject.GetComponent<UnityEngine.UI.Extensions.TextPic>().onHrefClick.RemoveListener(OnHrefClick);
    }

    //opens browser for provided urls
    private void OnHrefClick(string hrefName)
    {
        Debug.Log("Click on the " + hrefName);
        // Names are compared exactly, and the first matching entry wins. Later duplicates are
        // never opened, and an unknown name opens nothing.
        for (int i = 0; i < hyperLinkDetails.Count; i++)
        {
            if (hyperLinkDetails[i].hyperlinkName == hrefName)
            {
                Application.OpenURL(hyperLinkDetails[i].hyperlinkURL);
                break;
            }
        }
    }
}

//structural presentation of hyperlink
[System.Serializable]
public class HyperLinkDetails
{
    //name of text side displayed
    public string hyperlinkName;
    //url where the link hyperlinks to
    public string hyperlinkURL;
}
