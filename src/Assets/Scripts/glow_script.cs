using UnityEngine;

public class glow_script : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		float scaler = 1-(Mathf.Sin(Time.time*4)+1)/2*0.2f;
		gameObject.transform.localScale = new Vector3(scaler,scaler,1f);
	}
}
