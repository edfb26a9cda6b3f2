using UnityEngine;

/// <summary>
/// The privacy panel shown before ads can be removed.
/// </summary>
public class PrivacyPanel : MonoBehaviour
{
    public void OpenPanel()
    {
        gameObject.SetActive(true);
    }
}
