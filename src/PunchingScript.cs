/*
 * Runs the punch in two phases: a timed input phase in Update that builds a multiplier, then a
 * mouse-driven swing in FixedUpdate that launches the ragdoll. Normal mode counts a left click
 * followed by a right click; hard mode counts a press and release of the arrow key shown on
 * screen. Every five counted inputs raise RealMultiplier by one, to at most five. Afterwards the
 * object slides sideways with the pointer's height, and a sweep from the bottom tenth to the top
 * tenth of the screen swaps in the ragdoll and pushes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PunchingScript : MonoBehaviour {

	private float timerForMulti = 4.5f;

	/// <summary>
	/// PowerMultiplier counts inputs toward the next step; RealMultiplier is the step count shown
	/// as "N X" and later scales the launch force.
	/// </summary>
	private float PowerMultiplier;
	private float RealMultiplier;
	private bool left, right;
	public Image leftArrow, rightArrow;
	private Color leftCol,rightCol;
	public Text multipliers;
	public Slider multiplierCount;
	public GameObject canvas;

	public bool hardMode;
	/// <summary>
	/// Holds the full phase length so the timer image can show the fraction left.
	/// </summary>
	private float divider;
	public Image keyboard,keyboardPressed,keyboardKey;
	private KeyCode[] possibleKey = {KeyCode.UpArrow,KeyCode.DownArrow,KeyCode.RightArrow,KeyCode.LeftArrow};
	public Sprite[] keyboardKeyArrow;
	private int keyNow;

	public Image TimerImage;
	private bool phase1Finish;

	public AudioClip punchSound;
	public AudioSource musicSource;
	public AudioClip rockMusic;

	private Vector3 PointerLoc;
	private RaycastHit rayHitPos;
	private Vector3 middlePoint;
	private Vector3 basePos;
	private float height;
	private float bottom;
	private float percentageUp;
	public float maxMove;
	public bool startPunchingMovement;
	public GameObject peoplePhysicless, peopleRagdoll;
	private float timer;
	private bool getStarted;

	// Use this for initialization
	void Start () {

		if(!hardMode){
			timerForMulti = 4.5f;
			leftArrow.enabled = true;
			rightArrow.enabled = true;
			keyboard.enabled = false;
			keyboardPressed.enabled = false;
			keyboardKey.enabled = false;
		}
		if(hardMode){
			timerForMulti = 6.5f;
			leftArrow.enabled = false;
			rightArrow.enabled = false;
			keyboardKey.enabled = true;
			keyboardPressed.enabled = false;
			keyboard.enabled = true;
		}

		divider = timerForMulti;
		canvas.SetActive(true);
		basePos = gameObject.transform.position;
		// World-space y of the screen's lower edge, and the screen's world height, both at 10
		// units from the camera, used to turn a hit point into a 0 to 1 fraction.
		bottom = Camera.main.ScreenToWorldPoint(new Vector3(0,0,10)).y;
		height = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 10)).y;
		height -= bottom;

		rightCol = rightArrow.color;
		rightCol.a = 1f;
		rightArrow.color = rightCol;

		leftCol = leftArrow.color;
		leftCol.a = 0f;
		leftArrow.color = leftCol;

		// The int Random.Range excludes its upper bound, so any of the four keys can come up.
		keyNow = Random.Range(0,possibleKey.Length);
		keyboardKey.overrideSprite = keyboardKeyArrow[keyNow];


	}
	
	// Update is called once per frame
	void Update () {

		if(!phase1Finish){
			if(hardMode){
				if(RealMultiplier<6){
					if(timerForMulti > 0){
						timerForMulti-= Time.deltaTime;
					}
				}
				if(!right){
					if(Input.GetKeyDown(possibleKey[keyNow])){
						if(RealMultiplier<=4){
							if(timerForMulti>0){
								keyboard.enabled = false;
								keyboardPressed.enabled = true;
							}
						}
					}
				}

				if(!right){
					// An input counts on release after a press; the release draws a new random
					// key, which may repeat, and sets right as the count flag.
					if(Input.GetKeyUp(possibleKey[keyNow])){
						if(RealMultiplier<=4){
							if(timerForMulti>0){
								keyNow = Random.Range(0,possibleKey.Length);
								keyboard.enabled = true;
								keyboardPressed.enabled = false;
								keyboardKey.overrideSprite = keyboardKeyArrow[keyNow];
								right = true;
							}
						}
					}
				}

				if(right && timerForMulti > 0){
					PowerMultiplier++;
					right = false;


					rightCol = rightArrow.color;
					rightCol.a = 1f;
					rightArrow.color = rightCol;

					leftCol = leftArrow.color;
					leftCol.a = 0f;
					leftArrow.color = leftCol;
				}


				// The fifth input makes PowerMultiplier 5, so RealMultiplier goes from, say, 2 to
				// 3 and the count restarts at 0; past 4 no step is added.
				if(PowerMultiplier >= 5 && RealMultiplier <= 4){
					RealMultiplier++;
					PowerMultiplier = 0;
				}

				if(RealMultiplier > 4){
					multiplierCount.enabled = false;
				}

				multiplierCount.value = PowerMultiplier/5;
				multipliers.text = RealMultiplier.ToString() + " X";

				TimerImage.fillAmount = timerForMulti/divider;

				// Hard mode also ends early at the top step; ending hides the UI and arms the
				// swing in FixedUpdate.
				if(timerForMulti<=0 || RealMultiplier > 4){
					phase1Finish = true;
					multiplierCount.gameObject.SetActive(false);
					TimerImage.fillAmount = 0;
					canvas.SetActive(false);
					getStarted = true;
				}
			}

			if(!hardMode){

				if(RealMultiplier<6){
					if(timerForMulti > 0){
						timerForMulti-= Time.deltaTime;
					}
				}
				// The left button must come first; it sets right and swaps the arrow alphas to
				// prompt the right button.
				if(!right){
					if(Input.GetMouseButtonDown(0)){
						if(RealMultiplier<=4){
							if(timerForMulti>0){
								right = true;

								rightCol = rightArrow.color;
								rightCol.a = 0f;
								rightArrow.color = rightCol;

								leftCol = leftArrow.color;
								leftCol.a = 1f;
								leftArrow.color = leftCol;
							}
						}
					}
				}

				if(!left){
					if(Input.GetMouseButtonDown(1)){
						if(right){
							if(RealMultiplier<=4){
								if(timerForMulti>0){
									left = true;
								}
							}
						}
					}
				}

				if(left && right && timerForMulti > 0){
					PowerMultiplier++;
					left = false;
					right = false;

					rightCol = rightArrow.color;
					rightCol.a = 1f;
					rightArrow.color = rightCol;

					leftCol = leftArrow.color;
					leftCol.a = 0f;
					leftArrow.color = leftCol;
				}


				if(PowerMultiplier >= 5 && RealMultiplier <= 4){
					RealMultiplier++;
					PowerMultiplier = 0;
				}

				if(RealMultiplier > 4){
					multiplierCount.enabled = false;
				}

				multiplierCount.value = PowerMultiplier/5;
				multipliers.text = RealMultiplier.ToString() + " X";

				TimerImage.fillAmount = timerForMulti/divider;

				if(timerForMulti<=0){
					phase1Finish = true;
					multiplierCount.gameObject.SetActive(false);
					TimerImage.fillAmount = 0;
					canvas.SetActive(false);
					getStarted = true;
				}
			}
		}



	}


	void FixedUpdate(){

		if(phase1Finish){

			Ray mouseOnScreen = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(mouseOnScreen,out rayHitPos)){
				
			}

			// Fraction of screen height at the raycast hit: bottom -5, height 10 and a hit at y 3
			// give 0.8.
			percentageUp = (rayHitPos.point.y-bottom)/height;

			// Maps the fraction to an offset centred on the start: with maxMove 4, 0 gives -2, 0.5
			// gives 0 and 1 gives +2.
			gameObject.transform.position = new Vector3(basePos.x + ((percentageUp*maxMove)-(maxMove/2)), basePos.y, basePos.z);

			if(getStarted){
				// A swing starts when the pointer drops into the bottom tenth; timer then measures
				// the time to reach the top tenth.
				if(!startPunchingMovement && percentageUp<.1f){
					startPunchingMovement = true;
					timer = 0f;
				}

				if(startPunchingMovement){
					timer += Time.deltaTime;
				}
			
				if(startPunchingMovement && percentageUp>.9f){
					startPunchingMovement = false;

					peoplePhysicless.SetActive(false);
					peopleRagdoll.SetActive(true);
					// Faster swings give more force: a 0.3 s swing gives (1 - 0.3) * 20000 =
					// 14000, while one of 0.9 s or longer gets the floor of 2000.
					if((1f-timer)<=.1f){
						timer = 2000f;
					}
					if(((1f-timer))>.1f){
						timer = (1f-timer)*20000f;
					}
					getStarted = false;
					// A zero multiplier would cancel the force, so half strength is the minimum.
					if(RealMultiplier<1){
						RealMultiplier = .5f;
					}
					// Direction is the aim vector frozen by Rotate, e.g. (1, 0.67, 0) * 3 * 14000.
					peopleRagdoll.GetComponent<Rigidbody>().AddForce(GameObject.FindGameObjectWithTag("RotationContainer").GetComponent<Rotate>().rotation * RealMultiplier * timer);

					AudioSource.PlayClipAtPoint(punchSound,transform.position);
					musicSource.clip = rockMusic;
					musicSource.volume = .5f;
					musicSource.Play();
				}
			}

		}
	}
}
