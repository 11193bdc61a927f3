using UnityEngine;

public class followPeopleHeight : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the People object's height only; x and z stay fixed.
		if(GameObject.Find("People")!=null){
			transform.position = new Vector3(transform.position.x,GameObject.Find("People").GetComponent<Transform>().position.y,transform.position.z);
		}
	}
}
