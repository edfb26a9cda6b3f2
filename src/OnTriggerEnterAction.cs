/*
 * When a collider with the configured tag enters this object's trigger, both events fire in order:
 * first Action, then OnItemPicked.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnTriggerEnterAction : MonoBehaviour {	
	
	public string Tag;

	public bool triggerOnce;
	
	public UnityEvent Action;

    public UnityEvent OnItemPicked;

    void OnTriggerEnter(Collider otherCollider){
		if(otherCollider.CompareTag(Tag)){
			triggerOnce = true;
			Action.Invoke();
            OnItemPicked.Invoke();
		}
	}
}
