/*
 * Base for components showing mixing progress through newMaterial and newMatColor.
 */
using UnityEngine;

public abstract class MixingProcess : MonoBehaviour
{
	public Color newMatColor;
	public Material newMaterial;

	public abstract void MixingVisualEffect(float percentMixed);
}
