/*
 * Each physics step moves the camera a fifth of the way toward the target's x, its y plus the
 * starting vertical offset, and a z fixed at the offset's z.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	public Transform peopleObj;
	private Vector3 offset;

	// Use this for initialization
	void Start () {
		offset = transform.position - peopleObj.position;
	}
	
	void FixedUpdate () {
		transform.position = Vector3.Lerp(transform.position,new Vector3(peopleObj.position.x,peopleObj.position.y + offset.y,offset.z),.2f);
	}
}
