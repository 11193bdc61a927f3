using UnityEngine;

/// <summary>
/// Marker that carries the best score across scene loads and removes itself once scene 0 is loaded.
/// </summary>
public class highScoreHolder : MonoBehaviour {

	public float highScore;
	public TextMesh threeDText;

	void Awake(){
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		threeDText.text = highScore.ToString() + "M";
		// Going back to the menu scene clears the best score.
		if(Application.loadedLevel == 0){
			Destroy(gameObject);
		}
	}
}
