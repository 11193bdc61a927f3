using UnityEngine;

/// <summary>
/// Plays one clip from audioGrunts at this object's position when it starts.
/// </summary>
public class AudioSrc : MonoBehaviour {

	public AudioClip[] audioGrunts;

	// Use this for initialization
	void Start () {
		// The int overload of Random.Range excludes its upper bound, so the whole array is drawn from.
		AudioSource.PlayClipAtPoint(audioGrunts[Random.Range(0,audioGrunts.Length)],transform.position);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
