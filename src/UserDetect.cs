using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Greys out the button once a Game Jolt user is signed in.
/// </summary>
[RequireComponent (typeof(Button))]
public class UserDetect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser!=null){
			gameObject.GetComponent<Button>().interactable = false;
		}
	}
}
