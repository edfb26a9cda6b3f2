using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the on-screen hint text for each step of serving a customer; the hint panel is only shown
/// from the second level on.
/// </summary>
public class HintForLevels : MonoBehaviour
{
    public GameObject Hint;
    public Text hintText;

    void Start()
    {
        // Make hints visible following 1st Level
        if (Global.Level != 1)
        {
            Hint.SetActive(true);
            // Starts the hint at the first step, taking the apron.
            ApprenDroped();
        }
    }

    // Apren Picked
    public void ApprenPicked()
    {
        hintText.text = "给顾客戴上围布";
    }

    // Apren dropped on right place
    public void ApprenDropedRight()
    {
        hintText.text = "选择合适的工具开始理发 ";
    }

    //Apren dropped
    public void ApprenDroped()
    {
        hintText.text = "拿上围布开始服务顾客";
    }

    // Go near customer
    public void GoNearCustomer()
    {
        hintText.text = "靠近顾客，开始理发";
    }
}
