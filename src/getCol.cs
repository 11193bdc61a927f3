/*
 * On the first collision with anything not tagged People, marks the linked RandomSound as hit,
 * calls its Disturbed, plays its oof clip here, and starts the ScoreScript countdown from this
 * object's current metre.
 */
using UnityEngine;

public class getCol : MonoBehaviour {

	public RandomSound peopleObj;
	public ScoreScript peopleScore;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision col){
		if(!peopleObj.hasHit){
			if(col.gameObject.tag != "People"){
				peopleObj.hasHit = true;
				peopleObj.Disturbed();
				AudioSource.PlayClipAtPoint(peopleObj.oof,transform.position);
				peopleScore.initiateCountDown = true;
				peopleScore.lastLoc=Mathf.RoundToInt((transform.position.x-15.02f)/2f);
			}
		}
	}
}
