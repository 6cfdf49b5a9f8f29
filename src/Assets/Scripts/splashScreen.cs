using UnityEngine;

public class splashScreen : MonoBehaviour {
	
	float screenStart;
	
	// Use this for initialization
	void Start () {
		screenStart = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	void Update () {
		float passed = Mathf.Clamp01((Time.realtimeSinceStartup-screenStart)/2f);
		(this.renderer as SpriteRenderer).color = new Color(passed,passed,passed,1f);
		if(Time.realtimeSinceStartup-screenStart>2.5f){
			Application.LoadLevel("game");
		}
		
	}
}
