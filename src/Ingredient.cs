/*
 * Holds a name and lets events enable or disable this component.
 */
using UnityEngine;

public class Ingredient : MonoBehaviour
{
    public string name;

    public void EnableMe()
    {
        this.enabled = true;
    }
    public void DisableMe()
    {
        this.enabled = false;
    }

    void Start()
    {

    }
}
