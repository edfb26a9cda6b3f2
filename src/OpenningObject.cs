/*
 * Opens and closes an object by playing its optional rotation and position tweens forward or in
 * reverse, firing OnOpen or OnClose afterwards. Resetting rewinds the tweens without firing either
 * event.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class OpenningObjectInfo{
	public bool FridgeOpened;
	public Transform IKPos, ClosingIkPos;
	public TweenRotation FridgeDoorTween;
	public TweenPosition PositionTween;
	public GameObject ClosingTagObject;
}

public class OpenningObject : MonoBehaviour
{
	public OpenningObjectInfo Info;
	public UnityEvent OnOpen, OnClose;

	public void TweenPlayForward(){
		if(Info.FridgeDoorTween != null){
			Info.FridgeDoorTween.PlayForward();
		}
		if(Info.PositionTween != null){
			Info.PositionTween.PlayForward();
		}
		// The event fires even if neither tween is assigned.
		if(OnOpen != null){
			OnOpen.Invoke();
		}
	}
	public void TweenPlayReverse(){
		if(Info.FridgeDoorTween != null){
			Info.FridgeDoorTween.PlayReverse();
		}
		if(Info.PositionTween != null){
			Info.PositionTween.PlayReverse();
		}		
		if(OnClose != null){
			OnClose.Invoke();
		}			
	}
	public void TweenResetToBegining(){
		if(Info.FridgeDoorTween != null){
			Info.FridgeDoorTween.ResetToBeginning();
		}
		if(Info.PositionTween != null){
			Info.PositionTween.ResetToBeginning();
		}				
	}
}
