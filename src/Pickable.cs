/*
 * Lets an object be taken into a chef's hand and dropped again. When a PickingHand trigger touches
 * it while one side is marked as going to pick, it is parented to that hand. It then moves and
 * rotates toward the matching in-hand slot and marks that hand occupied. Dropping restores its
 * parent, layer, tag and flags and gives it a temporary Rigidbody.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class Pickable : MonoBehaviour
{


	public int holdAnimationIndex;
	public int holdChildIndex;
	public bool RightGoingToPick, LeftGoingToPick;
	public bool Picked;
	[Header("Internal Use")]
	public Transform orgParent;

	public UnityEvent OnPicked, OnDropped;
	void Start(){
		orgParent = transform.parent;
	}
	void OnTriggerEnter(Collider collider){
		if(collider.CompareTag("PickingHand") && !Picked){
			// The right hand wins if both flags are set; Picked blocks a second pickup until
			// DropMe clears it.
			if(RightGoingToPick || LeftGoingToPick ){
				var controller = collider.GetComponentInParent<ChefController>();
				Picked = true;
				if(OnPicked != null){
					OnPicked.Invoke();
				}
				transform.gameObject.ChangeLayer("Camera2", true);
				transform.parent = collider.transform;
				if(RightGoingToPick){					
					StartCoroutine(MoveToInHandPosition(controller.InhandObjects[holdChildIndex]));
					StartCoroutine(MoveToInHandRotation(controller.InhandObjects[holdChildIndex]));	
				}else{
					StartCoroutine(MoveToInHandPosition(controller.leftInhandObjects[holdChildIndex]));
					StartCoroutine(MoveToInHandRotation(controller.leftInhandObjects[holdChildIndex]));	
				}
				gameObject.tag = "Picked";
				if(GetComponent<Rigidbody>()){
					// Removed so physics no longer moves the object while it is parented to the
					// hand.
					Destroy(GetComponent<Rigidbody>());
				}
			}
		}
	}

	IEnumerator MoveToInHandPosition(Transform InHandTransform){
		var t = .5f;
		while(Vector3.Distance(transform.position,InHandTransform.position) > .01f){
			// Moves at most 0.5 units per second toward the slot's local position.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, InHandTransform.localPosition, t*Time.deltaTime);
			yield return null;
		}
		if(RightGoingToPick){
			InHandTransform.GetComponentInParent<ChefController>().rightHandOccupied = true;
		}else if(LeftGoingToPick){
			InHandTransform.GetComponentInParent<ChefController>().leftHandOccupied = true;
		}
		yield break;
	}

	IEnumerator MoveToInHandRotation(Transform InHandTransform){
		var t = 4f;
		while(Quaternion.Angle(transform.localRotation,InHandTransform.localRotation) > .01f){
			// Slerp with 4 * deltaTime closes a fraction of the remaining angle each frame,
			// slowing as it nears the slot.
			transform.localRotation = Quaternion.Slerp(transform.localRotation, InHandTransform.localRotation, t*Time.deltaTime);
			yield return null;
		}
		// Both coroutines set the flag, so the hand counts as occupied once either one finishes.
		if(RightGoingToPick){
			InHandTransform.GetComponentInParent<ChefController>().rightHandOccupied = true;
		}else if(LeftGoingToPick){
			InHandTransform.GetComponentInParent<ChefController>().leftHandOccupied = true;
		}		
		yield break;
	}

	public void DropMe(){
		transform.parent = orgParent;
		gameObject.ChangeLayer("Default", true);
		RightGoingToPick = LeftGoingToPick = Picked = false;
		if(OnDropped != null){
			OnDropped.Invoke();
		}
		gameObject.tag = "Pickable";
		// Only the Rigidbody is destroyed after 5 seconds, so the object falls and then stops
		// being simulated.
		Destroy(gameObject.AddComponent<Rigidbody>(), 5);
		gameObject.GetComponent<Rigidbody>().collisionDetectionMode=CollisionDetectionMode.Continuous;
	}
	public void DropMe(float destroyTime){
		transform.parent = orgParent;
		gameObject.ChangeLayer("Default", true);
		RightGoingToPick = LeftGoingToPick = Picked = false;
		if(OnDropped != null){
			OnDropped.Invoke();
		}
		gameObject.tag = "Pickable";
		// Same as DropMe() but with a chosen Rigidbody lifetime, and without switching collision
		// detection to Continuous.
		Destroy(gameObject.AddComponent<Rigidbody>(), destroyTime);		
	}
}
