/*
 * Handles menu and scene transitions and a global sound toggle. The UI methods only set flags;
 * FixedUpdate then fades an image toward white and loads a scene once it is nearly opaque, while
 * Update keeps AudioListener.volume matched to soundOn.
 */
using UnityEngine;
using UnityEngine.UI;

public class loadLvl1 : MonoBehaviour {

	public Image whiteIMG;
	private bool okTofade;
	public Image lvlStartIMG;
	private bool okToUnfade;
	public bool soundOn;
	public int levelLoad;

	// Use this for initialization
	void Start () {
		// AudioListener.volume is global, so reading it here carries the sound setting across
		// scene loads.
		if(AudioListener.volume==1){
			soundOn = true;
		}else{
			soundOn = false;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Alpha1)){
			soundOn = !soundOn;
		}

		// The volume follows soundOn every frame; DisableSound and EnableSound set soundOn.
		if(soundOn){
			AudioListener.volume = 1;
		}
		if(!soundOn){ 
			AudioListener.volume = 0;
		}

	}

	void FixedUpdate(){
		Color opaqueWhite = new Color(1,1,1,1);
		Color clearWhite = new Color(1,1,1,0);

		if(okTofade){
			if(whiteIMG != null){
				// At 0.2 per step from clear, alpha reaches 0.999 after 31 fixed steps, about 0.6
				// s at the default 0.02 s step.
				whiteIMG.color = Color.Lerp(whiteIMG.color,opaqueWhite,.2f);
			}
		}
		if(whiteIMG != null){
			if(whiteIMG.color.a >= .999f){
				Application.LoadLevel(1);
			}
		}

		if(lvlStartIMG != null){
			if(!okToUnfade){
				// Each scene opens by fading this image out, 35% of the remaining alpha per step,
				// and then disabling it.
				lvlStartIMG.color = Color.Lerp(lvlStartIMG.color,clearWhite,.35f);
				if(lvlStartIMG.color.a <= .001f){
					lvlStartIMG.enabled = false;
				}
			}
		}

		if(lvlStartIMG != null){
			// The fade-in toward levelLoad runs only in scene index 1.
			if(Application.loadedLevel == 1 && okToUnfade){
				lvlStartIMG.enabled = true;
				lvlStartIMG.color = Color.Lerp(lvlStartIMG.color,opaqueWhite,.2f);
				if(lvlStartIMG.color.a >= .999f){
					Application.LoadLevel(levelLoad);
				}
			}
		}

	}


	public void ResetGame(){
		okTofade = true;
	}

	public void LoadLevel(){
		okToUnfade = true;
		levelLoad = 1;
	}

	public void BackToMenu(){
		okToUnfade = true;
		levelLoad = 0;
	}

	public void ShowLeaderboards(){
		GameJolt.UI.Manager.Instance.ShowLeaderboards();
	}

	public void ShowLogin(){
		if(GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser==null){
			GameJolt.UI.Manager.Instance.ShowSignIn();
		}
	}

	public void DisableSound(){
		soundOn = false;
	}
	public void EnableSound(){
		soundOn = true;
	}
	public void soundSwitch(){
		soundOn = !soundOn;
	}

	public void ExitGame(){
		if(!Application.isWebPlayer){
			Application.Quit();
		}
	}
}
