/*
 * Moves the object's local position back and forth: it eases toward pos1 for timerBase seconds,
 * then toward pos2 for as long, and repeats.
 */
using UnityEngine;

public class PosLerp : MonoBehaviour {

	public Vector3 pos1;
	public Vector3 pos2;
	public float timerBase = .5f;
	private bool switching;
	private float timer;
	/// <summary>
	/// Fraction of the remaining distance covered each physics step.
	/// </summary>
	public float smoothing;

	// Use this for initialization
	void Start () {
		timer = timerBase;
	}
	
	void FixedUpdate () {
		timer-= Time.deltaTime;
		if(!switching){
			transform.localPosition = Vector3.Lerp(transform.localPosition,pos1,smoothing);
		}
		if(switching){
			transform.localPosition = Vector3.Lerp(transform.localPosition,pos2,smoothing);
		}

		if(timer<=0){
			timer = timerBase;
			switching = !switching;
		}
	}
}
