/*
 * Shows distance travelled in metres, (x - 15.02) / 2 rounded, and ends the run once the body
 * stops gaining whole metres. The countdown begins at the first collision with anything not tagged
 * People and restarts whenever the rounded distance changes. When it expires, the results run
 * once: the persistent high-score marker is created or replaced if beaten, the score panel is
 * shown, and the score is posted to Game Jolt if a user is signed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreScript : MonoBehaviour {


	public Text ScoreText;

	private bool hasHit;
	public bool initiateCountDown;
	private float timer;
	public float timerCountDown;
	public int lastLoc;
	private int nowLoc;
	private bool doOnce;
	public GameObject highScorePointer;
	public GameObject canvasObj;
	public GameObject retryBut;
	public Text scoreTxt;

	// Use this for initialization
	void Start () {
		timer = timerCountDown;
		initiateCountDown = false;
		doOnce = false;
	}
	
	// Update is called once per frame
	void Update () {
		// For example, x = 55.02 gives 20 M.
		ScoreText.text = Mathf.Round((transform.position.x-15.02f)/2f).ToString() + " M";
		if(initiateCountDown){
			timer-=Time.deltaTime;
		}
		// nowLoc still holds last frame's distance here, so any change since the last reset
		// restarts the countdown.
		if(lastLoc != nowLoc){
			if(initiateCountDown){
				timer = timerCountDown;
				lastLoc = Mathf.RoundToInt((transform.position.x-15.02f)/2f);
			}
		}
		nowLoc = Mathf.RoundToInt((transform.position.x-15.02f)/2f);

		if(timer <= 0){
			if(nowLoc == lastLoc){
				if(!doOnce){

					if(GameObject.FindGameObjectWithTag("HighScore")==null){
						Instantiate(highScorePointer,transform.position,Quaternion.identity);
						GameObject.FindGameObjectWithTag("HighScore").GetComponent<highScoreHolder>().highScore = Mathf.RoundToInt((transform.position.x-15.02f)/2f);
						doOnce = true;
					}
					if(GameObject.FindGameObjectWithTag("HighScore")!=null){
						if(GameObject.FindGameObjectWithTag("HighScore").GetComponent<highScoreHolder>().highScore<Mathf.RoundToInt((transform.position.x-15.02f)/2f)){
							// DestroyImmediate removes the old marker at once, so the following
							// tag lookup finds the new one rather than the old.
							DestroyImmediate(GameObject.FindGameObjectWithTag("HighScore"));
							Instantiate(highScorePointer,transform.position,Quaternion.identity);
							GameObject.FindGameObjectWithTag("HighScore").GetComponent<highScoreHolder>().highScore = Mathf.RoundToInt((transform.position.x-15.02f)/2f);
							doOnce = true;
						}
					}

					canvasObj.SetActive(true);
					retryBut.SetActive(false);
					scoreTxt.text = Mathf.RoundToInt((transform.position.x-15.02f)/2f).ToString() + "M";

					if(GameJolt.API.Core.MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser!=null){
						GameJolt.API.Scores.Add(Mathf.RoundToInt((transform.position.x-15.02f)/2f),Mathf.RoundToInt((transform.position.x-15.02f)/2f).ToString() + "M");
					}
					doOnce = true;
				}
			}
		}


	}

	void OnCollisionEnter(Collision col){
		if(!hasHit){
			if(col.gameObject.tag != "People"){
				hasHit = true;
				initiateCountDown = true;
				lastLoc = Mathf.RoundToInt((transform.position.x-15.02f)/2f);
			}
		}
	}
}
