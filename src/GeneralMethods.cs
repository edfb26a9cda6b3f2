using UnityEngine;
public static class GeneralMethods
{
    #region Comparision Work
    /// <summary>
    /// Angle is in degrees and ignores sign of the quaternion, so q and -q compare equal.
    /// </summary>
    public static bool CompareRotation(Quaternion a,Quaternion b, float threshold)
    {
        return Quaternion.Angle(a, b) <= threshold;
    }
    public static bool ComparePosition(Vector3 a,Vector3 b,float threshold)
    {
        return Vector3.Distance(a, b) <= threshold;
    }
    public static bool SharpApproximation(float a,float b,float threshold)
    {
        return (Mathf.Abs(a - b) <= threshold) ? true : false;
    }
    #endregion
    #region Layer Setting Works
    /// <summary>
    ///  Pass the object and parameters to apply layer on target    
    /// </summary>
    /// <param name="obj"> target object</param>
    /// <param name="layer">target layer name</param>
    /// <param name="ApplyOnChildren">wheater to apply on child objects too ?</param>
    public static void ChangeLayer(this GameObject obj, string layer, bool ApplyOnChildren)
    {
        // NameToLayer returns -1 for an unknown name; assigning -1 to a layer is out of Unity's
        // 0-31 range.
        int index = LayerMask.NameToLayer(layer);
        obj.layer = index;

        if (ApplyOnChildren)
        {
            for (int i = 0; i < obj.transform.childCount; i++)
            {
                Transform child = obj.transform.GetChild(i);
                // Children with their own children recurse, which sets their layer at the top of
                // the call, so every descendant gets the layer.
                if (child.childCount > 0)
                {
                    ChangeLayer(child.gameObject, layer, ApplyOnChildren);
                }
                else
                {
                    child.gameObject.layer = index;
                }
            }
        }
    }
    #endregion
}
