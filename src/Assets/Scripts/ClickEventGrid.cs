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
			GridPosition tmpPos = GetPositionInGrid((Vector2)Input.mousePosition, out moveOK);
			if(moveOK){
				CellHolder.OnClick(tmpPos);
			}
		}
	}
	
	private GridPosition GetPositionInGrid(Vector2 mousePos, out bool okPos)
	{
		okPos=true;
		int x = Mathf.FloorToInt((mousePos.x-280)/30);
		int y = (int)((Screen.height-mousePos.y)/30);
		if(x<0) okPos=false;
		if(y<0) okPos=false;
		if(x>=24) okPos=false;
		if(y>=24) okPos=false;
		return new GridPosition(x,y);
	}
}
