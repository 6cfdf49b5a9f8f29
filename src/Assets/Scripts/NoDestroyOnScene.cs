using UnityEngine;

public class NoDestroyOnScene : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		// Keeps this object alive across scene loads such as LoadLevel.
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
