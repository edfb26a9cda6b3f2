/*
 * Animates a container emptying while it is tipped. Once picked, it waits for the lid to report
 * overflow and for pouring to begin, then runs a three-phase stream: ramp in, steady flow, ramp
 * out. It drives the phases by scrolling the stream material's texture offset. Each phase drains
 * liquidAmount at its own rate and lowers the surface between its starting local position and
 * BasePosition. When the amount runs out, pouring is switched off, which ends the steady phase,
 * and a warning appears unless the target LiquidGrow is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiquidCarrier : Carrier
{

	public int LiquidInd;

	public float liquidAmount;
	public Lid lid;
	public LiquidSurface surface;

	public MeshRenderer streamMesh;
	public GameObject streamParticles;
	public Vector3 BasePosition;
	public float streamStartSpeed, streamEndSpeed, StreamMiddleSpeed;
	public float middleThresholdValue;
	public float startDropAmnt, endDropAmnt, middleDropAmnt;

	[Header("Level Specified")]
	public LiquidGrow LiquidWastageChecker;


	Material streamMaterial;
	public Vector2 textureOffset;

	/// <summary>
	/// Starting amount and surface position, captured in Start; the surface height is derived from
	/// liquidAmount/initAmount, so initAmount must be nonzero.
	/// </summary>
	float initAmount;
	Vector3 initSurfacePosition, curSurfacePosition;

	AudioSource source;
	void Start(){
		streamMaterial = streamMesh.material;
		textureOffset = streamMaterial.GetTextureOffset("_MainTex");
		initAmount = liquidAmount;
		initSurfacePosition = surface.transform.localPosition;
		if(GetComponent<AudioSource>()){
			source = GetComponent<AudioSource>();
		}
	}

	public void OnTriggerStay(Collider collider){
		// Grows a LiquidGrow of the same LiquidInd touched while pouring, as LiquidGrow's own trigger
		// checks too.
		if(collider.GetComponent<LiquidGrow>() && collider.GetComponent<LiquidGrow>().LiquidInd == LiquidInd && pouring){
			collider.GetComponent<LiquidGrow>().GrowLiquid();
		}
	}

	public void OnContainerPicked(){
		surface.StartLevelSurface();
		StartCoroutine(LiquidPouringPositionCheck());
	}
	IEnumerator LiquidPouringPositionCheck(){
		// Pouring is only checked after the lid reports overflow, and each pick starts its own
		// wait.
		yield return new WaitUntil(()=> lid.OverFlow == true ); 
		yield return new WaitUntil(()=> pouring == true ); 
		StartCoroutine(PouringProcess());
	}

	public override void Pour(bool status){
		pouring = status;
		if(streamParticles){
			streamParticles.SetActive(status);
		}
		if(status){
			if(source != null){
				source.Play();
			}
		}else{
			if(source != null){
				source.Stop();
			}
		}
	}

	IEnumerator PouringProcess(){

		yield return StartCoroutine(PouringEffectStart());

		while(pouring){
			textureOffset.y += Time.deltaTime * StreamMiddleSpeed;
			streamMaterial.SetTextureOffset("_MainTex", textureOffset);
			// Once the amount is zero or below, OnLiquidAmountZero stops pouring and returns 0, so
			// nothing more is subtracted and the loop ends at the next check. A last step can
			// overshoot: 0.1 left minus a 0.5 drop gives -0.4.
			liquidAmount -= liquidAmount > 0 ?  middleDropAmnt * Time.deltaTime : OnLiquidAmountZero();
			// Lerp clamps its factor, so with initAmount 10 and 5 left the surface sits halfway
			// down, and a negative amount holds it at BasePosition.
			curSurfacePosition = Vector3.Lerp(BasePosition, initSurfacePosition, liquidAmount/initAmount);
			surface.transform.localPosition = curSurfacePosition;
			surface.SurfaceMesh.localPosition = curSurfacePosition;
			yield return null;
		}

		StartCoroutine(PouringEndEffect());
	}

	IEnumerator PouringEffectStart(){
		var t = 0f;

		while(textureOffset.x < middleThresholdValue && pouring ){
			// x rises from 0 to middleThresholdValue over streamStartSpeed seconds; the loop also
			// stops early if pouring is turned off meanwhile.
			textureOffset = Vector2.Lerp(Vector2.zero, new Vector2(middleThresholdValue, textureOffset.y), t/streamStartSpeed);
			streamMaterial.SetTextureOffset("_MainTex", textureOffset);
			t+= Time.deltaTime;
			liquidAmount -= liquidAmount > 0 ?  startDropAmnt * Time.deltaTime : OnLiquidAmountZero();
			curSurfacePosition = Vector3.Lerp(BasePosition, initSurfacePosition, liquidAmount/initAmount);
			surface.transform.localPosition = curSurfacePosition;
			surface.SurfaceMesh.localPosition = curSurfacePosition;
			yield return null;
		}
		yield break;
	}

	IEnumerator PouringEndEffect(){
		var t = 0f;

		while(textureOffset.x < 1){
			// Runs even though pouring has stopped; it starts each frame from the current offset
			// and lands on x = 1, y = 0 once t reaches streamEndSpeed.
			textureOffset = Vector2.Lerp(new Vector2(textureOffset.x, textureOffset.y), new Vector2(1, 0), t/streamEndSpeed);
			streamMaterial.SetTextureOffset("_MainTex", textureOffset);
			t+= Time.deltaTime;
			liquidAmount -= liquidAmount > 0 ?  endDropAmnt * Time.deltaTime : OnLiquidAmountZero();
			curSurfacePosition = Vector3.Lerp(BasePosition, initSurfacePosition, liquidAmount/initAmount);
			surface.transform.localPosition = curSurfacePosition;
			surface.SurfaceMesh.localPosition = curSurfacePosition;
			yield return null;
		}
		// Reset so the next pour's ramp starts from zero.
		textureOffset = new Vector2(0,0);
		streamMaterial.SetTextureOffset("_MainTex", textureOffset);
		yield break;
	}

	float OnLiquidAmountZero(){
		pouring = false;
		if(streamParticles){
			streamParticles.SetActive(pouring);
		}
		if(source != null){
			source.Stop();
		}

		// Warns only when the container empties before the target volume is completely filled.
		if(LiquidWastageChecker.filledAmount != 1){
			WarningText.warning.ShowWarning("Oop! You Wasted All Milk.", 3f);
		}

		return 0;
	}
}
