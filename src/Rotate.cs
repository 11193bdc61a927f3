/*
 * Sweeps this UI element's z angle once up to maxRot and back down to minRot, then freezes it, or
 * freezes it earlier on a left click. On freezing it turns the angle into the aim vector rotation,
 * which PunchingScript reads, and enables that script.
 */
using UnityEngine;
using UnityEngine.UI;


public class Rotate : MonoBehaviour {

	public float minRot;
	public float maxRot;
	private RectTransform rotateAngle;
	private bool stop;
	public Vector3 rotation;
	private bool rotateOnce,stopRot;
	public GameObject fistObj;
	public Image image1,image2,image3;

	private bool rotateUp;

	// Use this for initialization
	void Start () {
		rotateAngle = transform.GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
		if(rotateAngle.eulerAngles.z<=minRot && !rotateOnce){
			rotateUp = true;
		}
		if(rotateAngle.eulerAngles.z>=maxRot && !rotateOnce){
			rotateUp = false;
			rotateOnce = true;
		}

		if(rotateUp && !stop && !stopRot){
				// The targets overshoot the limits by 5 degrees because Lerp only approaches its
				// target, so the angle actually crosses minRot and maxRot.
				rotateAngle.rotation = Quaternion.Lerp(rotateAngle.rotation,Quaternion.Euler(0,0,maxRot+5f),4.5f*Time.deltaTime);
		}

		if(!rotateUp && !stop && !stopRot){
				rotateAngle.rotation = Quaternion.Lerp(rotateAngle.rotation,Quaternion.Euler(0,0,minRot-5f),4.5f*Time.deltaTime);
		}
		if(rotateOnce){
			if(rotateAngle.eulerAngles.z<=minRot){
				stopRot = true;
			}
		}

		// The vector runs from pure x at 0 degrees through (1, 1) at 45 to pure y at 90: 30
		// degrees gives (1, 0.67, 0), 60 gives (0.67, 1, 0).
		if(Input.GetMouseButtonDown(0)||stopRot){
			stop = true;
			if(rotateAngle.localEulerAngles.z<45){
				rotation = new Vector3(1,rotateAngle.localEulerAngles.z/45,0);
			}

			if(rotateAngle.localEulerAngles.z==45){
				rotation = new Vector3(1,1,0);
			}

			if(rotateAngle.localEulerAngles.z>45){
				rotation = new Vector3(1-((rotateAngle.localEulerAngles.z-45)/45),1,0);
			}
			fistObj.GetComponent<PunchingScript>().enabled = true;
			image1.enabled = false;
			image2.enabled = false;
			image3.enabled = false;
		}



	}
}
