using UnityEngine;

public class SetHairHierarchy : MonoBehaviour
{
    public Transform[] hairs;               //hairs, gillette, barber1 and barber2 patterns
    public int deductiveCounter;            //controls the indexing of hairs pool
    public int length = 2000;               //number of hairs in scene

    // Start is called before the first frame update
    void Start()
    {
        // Runs once, and each run moves length times 3 transforms: 6000 with the default length of
        // 2000.
        SetHairs();                         //sets hairs different to one another to form diffrent beard appearance 
    }
    //sets the Hierarchy of hairs position, 
    //the idea is we can ensure hairs no-two similar patterns thrive in the scene
    //it give appearence of more hairs in the scene.
    private void SetHierarchy()
    {
        for (int i = 0; i < length; i++)
        {
            for (int j = 1; j < 4; j++)
            {
                int tmp = i + (j * length) - deductiveCounter;
                deductiveCounter++;
                transform.GetChild(tmp).parent = transform.GetChild(i);
            }
        }
    }

    //setting hairs ethe way mentioned before in setHierarchy Method
    private void SetHairs()
    {
        for (int i = 0; i < length; i++)
        {
            // Child 0 changes on every pass because reparenting removes it. Hair i of pattern 0
            // thus gains the next hair from each of patterns 1 to 3. Each pattern needs at least
            // length children, or GetChild throws.
            hairs[1].GetChild(0).parent = hairs[0].GetChild(i);
            hairs[2].GetChild(0).parent = hairs[0].GetChild(i);
            hairs[3].GetChild(0).parent = hairs[0].GetChild(i);
        }
    }
}
