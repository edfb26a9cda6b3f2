// Stand-in for Greyman's OffScreenIndicator: it keeps the targets it is asked to point at, with
// their indicator types; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    public class OffScreenIndicator : MonoBehaviour
    {
        public readonly List<(Transform target, int type)> indicators = new List<(Transform, int)>();

        public void AddIndicator(Transform target, int indicatorID) => indicators.Add((target, indicatorID));
        public void RemoveIndicator(Transform target) => indicators.RemoveAll(i => i.target == target);
        public void RemoveIndicatorType(int indicatorID) => indicators.RemoveAll(i => i.type == indicatorID);
        public void RemoveAll() => indicators.Clear();
    }
}
