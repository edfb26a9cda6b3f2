/*
 * Keeps every object in relatedObjects active exactly while this component is enabled, turning
 * them on in OnEnable and off in OnDisable.
 */
using UnityEngine;

public class CutSceneObjectOnEnable : MonoBehaviour
{
    public GameObject[] relatedObjects;

    void OnEnable()
    {
        for(int i = 0; i < relatedObjects.Length; i++)
        {
            relatedObjects[i].SetActive(true);
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < relatedObjects.Length; i++)
        {
            relatedObjects[i].SetActive(false);
        }
    }
}
