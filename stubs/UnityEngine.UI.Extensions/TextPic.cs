// Stand-in for Unity UI Extensions' TextPic: a Text whose links raise onHrefClick with the link's
// name; the host raises it when the player clicks a link (ClickLink).
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
        public class HrefClickEvent : UnityEvent<string> { }
        public HrefClickEvent onHrefClick = new HrefClickEvent();

        public void ClickLink(string hrefName) => onHrefClick.Invoke(hrefName);
    }
}
