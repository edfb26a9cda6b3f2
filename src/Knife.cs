/*
 * Component with no behaviour, because its Start method is empty.
 */
using UnityEngine;

public class Knife : MonoBehaviour
{
    void Start()
    {

    }
}
