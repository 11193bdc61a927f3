using UnityEngine;

public class scaleChanger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// ScaleFactor goes from 0 to 2 twice a second; the +0.25 keeps the scale above zero.
		float ScaleFactor = 1+Mathf.Cos(Time.time * 2*Mathf.PI * 2);
		transform.localScale = new Vector3(ScaleFactor+.25f, ScaleFactor+.25f, 1);
		transform.Rotate(Vector3.forward*2);
	}
}
