using UnityEngine;

public class EggBrokenShellReplace : MonoBehaviour
{
    public GameObject shells;
    public MeshRenderer myRenderer;
    public bool broken;
    // Start is called before the first frame update
    void Start()
    {
        myRenderer = GetComponent<MeshRenderer>();
    }

    /// <summary>
    /// Sets the flag that EggBreak waits on, then hides the whole egg and shows the shells.
    /// </summary>
    public void Replace()
    {
        broken = true;
        myRenderer.enabled = false;
        shells.SetActive(true);
    }
}
