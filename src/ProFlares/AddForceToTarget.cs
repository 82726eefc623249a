/*
 * Pulls the rigidbody toward target each physics step. The direction is not normalised, so at
 * distance 10 the push is 10 × 0.1 = 1 times force, and it grows with the square of the distance.
 */
using UnityEngine;

namespace ProFlares {
	public class AddForceToTarget : MonoBehaviour {
	    public Transform target;
	    public float force;
	    public ForceMode mode;
	
	    void FixedUpdate () {
	        float distanceFactor = Vector3.Distance(transform.position, target.position) * 0.01f;
	        Vector3 direction = target.position - transform.position;
	        rigidbody.AddForce(direction * (force * distanceFactor), mode);
	    }
	}
}
