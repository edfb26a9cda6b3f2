using UnityEngine;

/// <summary>
/// A choppable fruit, beside its Pickable. Slices holds its pieces in cutting order: each cut
/// detaches the next piece, and the last piece is what remains of the fruit. myKnifeIkPoint is the
/// piece the knife cuts next.
/// </summary>
public class FruitInfo : MonoBehaviour
{
    public Transform[] Slices;
    public Transform myKnifeIkPoint;
    public int NumOfSlices;

    int cut;

    void Awake()
    {
        if (Slices.Length > 0)
        {
            myKnifeIkPoint = Slices[0];
        }
    }

    public void SliceCounter()
    {
        // The last piece is never cut off, so n pieces give n - 1 slices.
        NumOfSlices = Mathf.Max(Slices.Length - 1 - cut, 0);
    }

    public void GenerateSlice()
    {
        if (NumOfSlices <= 0)
        {
            return;
        }
        // The piece stays where it was cut, on the fruit's original parent, out of the hand's layer.
        Transform piece = Slices[cut];
        piece.SetParent(GetComponent<Pickable>().orgParent);
        GeneralMethods.ChangeLayer(piece.gameObject, "Default", true);
        cut++;
        NumOfSlices--;
        myKnifeIkPoint = Slices[cut];
    }

    public void LastSliceInclusion()
    {
        // What is left is the last slice, a plain pickable that can no longer be chopped.
        Destroy(this);
    }
}
