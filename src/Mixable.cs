/*
 * Shows mixing by swapping in newMaterial on first use, jittering its texture offset and fading
 * its color.
 */
using UnityEngine;

public class Mixable : MixingProcess
{
	public bool MaterailAssigned;
	Vector2 materialOffset = Vector2.zero;

	void Start(){
		newMatColor = newMaterial.GetColor("_Color");
	}	

	public override void MixingVisualEffect(float percentMixed){
		if(!MaterailAssigned){
			GetComponent<MeshRenderer>().material = newMaterial;
			MaterailAssigned = true;
		}
		materialOffset = new Vector2(materialOffset.x + Random.Range(0, .2f), materialOffset.y + Random.Range(0, .2f));			
		GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", materialOffset);
		// Alpha falls as mixing rises: percentMixed 0.25 gives alpha 0.75, and 1 gives alpha 0.
		newMatColor.a = 1-percentMixed;
		GetComponent<MeshRenderer>().material.SetColor("_Color", newMatColor);
	}		
}
