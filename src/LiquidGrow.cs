/*
 * Grows a receiving liquid volume while a LiquidCarrier with the same LiquidInd pours into it. It
 * steps its transform's scale through the scale array one segment at a time and jitters the
 * texture offset of its own material. Progress is reported in filledAmount.
 */
using UnityEngine;

public class LiquidGrow : MonoBehaviour
{
	public int LiquidInd;
	[Range(0,1)]public float filledAmount;
	public float growTimePerUnit;
	public Vector3[] scale;
	Vector2 materialOffset = Vector2.zero;
	Material newMaterial;
	int scalingElement;

	LiquidCarrier fallingLiquid; float percent;
	void Start(){
		if(newMaterial == null){
			// A separate Material built from the renderer's, so the offset jitter stays on this
			// object.
			newMaterial = new Material(GetComponentInChildren<MeshRenderer>().material);
		}
		GetComponentInChildren<MeshRenderer>().material = newMaterial;
		filledAmount = 0;
	}

	void OnTriggerEnter(Collider collider){
		if(collider.CompareTag("LiquidStream")){
			fallingLiquid = collider.GetComponentInParent<LiquidCarrier>();
		}
	}

	void OnTriggerStay(Collider collider){
		if(collider.CompareTag("LiquidStream") && fallingLiquid != null && LiquidInd == fallingLiquid.LiquidInd && fallingLiquid.pouring){
			GrowLiquid();
		}
	}

	public void GrowLiquid(){
		// Advances to the next segment only when the current one is full and another remains; with
		// 4 scales, segments 0 and 1 advance, while segment 2 stays at its end.
		if(percent == 1 && scalingElement+1 < scale.Length - 1){
			percent = 0;
			scalingElement += 1;
		}

		percent += Time.deltaTime/growTimePerUnit;
		percent = Mathf.Clamp01(percent);

		materialOffset = new Vector2(materialOffset.x + Random.Range(0, .2f), materialOffset.y + Random.Range(0, .2f));
		newMaterial.SetTextureOffset("_MainTex", materialOffset);
		transform.localScale = Vector3.Lerp(scale[scalingElement], scale[scalingElement+1], percent);
		// The share of all segments grown: with 4 scales, segment 0 at full gives 1/3, and the final
		// segment 2 at full gives 1.
		filledAmount =  ( scalingElement + percent ) / (scale.Length - 1) ;

	}


}
