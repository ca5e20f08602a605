using UnityEngine;

public class PlayerAlignment : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 phone_left = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / (0.46666667f * Camera.main.orthographicSize),0f,0f));

		transform.position = new Vector3(phone_left.x * (GlobalVariables.IsScreenFlipped ? -1 : 1),transform.position.y,transform.position.z);

		Destroy(this);
	}
}
