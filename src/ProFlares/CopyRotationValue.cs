/*
 * After each Update, sets this object's local rotation to the target's world rotation, and
 * disables itself when no target is assigned.
 */
using UnityEngine;

namespace ProFlares {
	public class CopyRotationValue : MonoBehaviour {
	    public Transform target;
	    Transform thisTrans;
	
	    void Start () {
	        thisTrans = transform;
	        if (target == null)
	            enabled = false;
	    }
	
	    void LateUpdate () {
	        thisTrans.localRotation = target.rotation;
	    }
	}
}
