using UnityEngine;

/// <summary>
/// Hides this object on web player and editor builds.
/// </summary>
public class CheckPlatform : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(Application.isWebPlayer||Application.isEditor){
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
