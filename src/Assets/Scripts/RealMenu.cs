/*
 * Shows whose turn it is, the player's supply and a Next Turn button, drawing nothing until
 * CellHolder is ready.
 */
using UnityEngine;

public class RealMenu : MonoBehaviour {
	
	bool playerTurn;
	
	// Use this for initialization
	void Start () {
		playerTurn = true;
	}

	void OnGUI()
	{
		if(!CellHolder.inited) return;
		GUI.skin.label.fontSize = 42;
		GUI.skin.label.fontStyle = FontStyle.Bold;
		GUI.Label(new Rect(30,20,200,150), (playerTurn?"Player":"Computer")+"\r\nplaying");
		GUI.skin.label.fontSize = 20;
		GUI.skin.label.fontStyle = FontStyle.Normal;
		GUI.Label(new Rect(1095,55,200,30), "Supply: "+CellHolder.usedSupply(true)+"/"+CellHolder.totalSupply(true));
		if(GUI.Button(new Rect(1040,10,200,40), "Next Turn")){
			// Gets the flag before it flips, so the first press passes true and the next false.
			CellHolder.updateEverything(playerTurn);
			playerTurn = !playerTurn;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
