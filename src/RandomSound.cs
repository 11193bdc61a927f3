using UnityEngine;

/// <summary>
/// Plays a random grunt on the figure until its first hit.
/// </summary>
public class RandomSound : MonoBehaviour {

	public bool hasHit;
	public AudioClip oof;
	public AudioClip[] audioGrunts;
	public AudioSource gruntSource;

	// Use this for initialization
	void Start () {
		gruntSource.clip = audioGrunts[Random.Range(0,audioGrunts.Length)];
		gruntSource.Play();
	}

	public void Disturbed(){
		gruntSource.Stop();
	}
}
