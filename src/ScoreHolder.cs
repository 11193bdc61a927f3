using UnityEngine;

/// <summary>
/// Empty behaviour with nothing to do.
/// </summary>
public class ScoreHolder : MonoBehaviour {

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
