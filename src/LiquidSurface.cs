/*
 * Keeps the liquid surface level in yaw. Once started, every frame it restores the initial Y
 * rotation of this transform, and also of SurfaceMesh while the lid is not overflowing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiquidSurface : MonoBehaviour
{
	public Lid lid;
	public Transform SurfaceMesh;
	Quaternion initRotation;
	Vector3 initEulerAngles;
	void Start(){
		initRotation = SurfaceMesh.rotation;
		initEulerAngles = SurfaceMesh.eulerAngles;
	}

	public void StartLevelSurface(){
		StartCoroutine(LevelTheSurface());
	}

	IEnumerator LevelTheSurface(){
		// Never ends on its own.
		while(true){
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, initEulerAngles.y, transform.eulerAngles.z);
			if(!lid.OverFlow){
				SurfaceMesh.eulerAngles = new Vector3(SurfaceMesh.eulerAngles.x, initEulerAngles.y , SurfaceMesh.eulerAngles.z);
			}
			yield return null;
		}
	}
}
