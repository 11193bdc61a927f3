using UnityEngine;

/// <summary>
/// Stops the grunt audio when this body hits something not tagged People.
/// </summary>
public class StopSound : MonoBehaviour {

	public AudioSource gruntSource;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag != "People"){
			Disturbed();
		}
	}

	void Disturbed(){
		gruntSource.Stop();
	}
}
