/*
 * Turns left clicks into grid squares and passes those inside the grid to CellHolder.OnClick.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ClickEventGrid : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0)){
			bool moveOK;
			GridPosition tmpPos = GetPositionInGrid(Input.mousePosition, out moveOK);
			if(moveOK){
				CellHolder.OnClick(tmpPos);
			}
		}
	}
	
	private GridPosition GetPositionInGrid(Vector2 mousePos, out bool okPos)
	{
		okPos=true;
		int x = Mathf.FloorToInt((mousePos.x-CellHolder.offset)/CellHolder.fieldSize);
		// Rows count down from the screen top; e.g. fieldSize 30, offset 0, click at (95,
		// height-40) gives (3,1).
		int y = (int)((Screen.height-mousePos.y)/CellHolder.fieldSize);
		if(x<0) okPos=false;
		if(y<0) okPos=false;
		if(x>=CellHolder.gridSize) okPos=false;
		if(y>=CellHolder.gridSize) okPos=false;
		return new GridPosition(x,y);
	}
}
