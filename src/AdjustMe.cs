/*
 * Empty marker component; AdjustingPoint only snaps colliders whose parent carries it.
 */
using UnityEngine;

public class AdjustMe : MonoBehaviour
{
  
}
