/*
 * A board cell component that keeps its own copy of its cell stats, its grid position and owner,
 * and the one order it will carry out this turn. Orders go through setNewCMove, which only acts
 * when the moving side owns the cell and keeps CellHolder's split requests and evolve supply in
 * step with the order it replaces. GetCurrentMove hands that order out once, counting a split and
 * resetting to an empty move. Selecting the cell spawns its animation and highlight objects, which
 * OnGUI recolours and deselecting destroys.
 */
using UnityEngine;

public class CellManager : MonoBehaviour
{
	
	private Cell realType;
	private Cell cellStats;
	
	private int x;
	private int y;
	
	private MoveType currentMove = new MoveType();
	
	/// <summary>
	/// isPlayerMove holds the side whose turn it is, set by setDefaultMoveType and compared with
	/// playerCell to gate orders.
	/// </summary>
	private bool selected,isPlayerMove = false;
	
	private bool playerCell;
	
	private AIBehaviour pBehaviour;
	
	/// <summary>
	/// Counts splits already taken out through GetCurrentMove; maxSplits minus this gives the
	/// remaining splits.
	/// </summary>
	private int splitsMade;
	
	private GameObject animObject;
	
	private GameObject[] glowsArr;
	private GameObject cellGlow;
	
	// Use this for initialization
	void Start ()
	{
		selected = false;
		splitsMade = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public AIBehaviour GetCurrentBehaviour(){return pBehaviour;}
	
	public bool PlayerCell{get{return playerCell;}}
	public Cell CellStats {get {return cellStats;}}
	
	public bool CanMakeMove()
	{
		return (isPlayerMove==playerCell);
	}
	
	public void setNewCMove(MoveType nMove)
	{
		if(isPlayerMove!=playerCell) return;
		
		// Give back the supply held by a pending evolve before replacing it, so the total counts
		// only the newest evolve; e.g. switching from an evolve costing 3 to a move subtracts 3
		// and adds nothing.
		if(currentMove.moveType==Move.Evolve){
			CellHolder.addCurrentMoveSupply(-currentMove.evolveTo.supplyCost);
		}
		
		CellHolder.cancelMove(this);
		
		currentMove = nMove;
		if(currentMove.moveType == Move.Split){
			CellHolder.requestSplit(this);
		}else if(currentMove.moveType==Move.Evolve){
			CellHolder.addCurrentMoveSupply(currentMove.evolveTo.supplyCost);
		}
		
	}
	
	/// <summary>
	/// With supply true, returns the first connected cell whose supplyAdd is positive; otherwise
	/// picks at random among connected cells with supplyAdd zero. Returns false with upg null when
	/// nothing matches, including when there are no connected cells.
	/// </summary>
	public bool getUpgrade(bool supply, out Cell upg)
	{
		System.Collections.Generic.List<Cell> newLst = new System.Collections.Generic.List<Cell>();
		for(int i=0; i<cellStats.connectedCells.Length; i++){
			
			if(supply && cellStats.connectedCells[i].supplyAdd>0){
				upg = cellStats.connectedCells[i];
				return true;
			}
			if(!supply && cellStats.connectedCells[i].supplyAdd==0){
				newLst.Add(cellStats.connectedCells[i]);
			}
				
		}
		if(newLst.Count>0){
			upg = newLst[Random.Range(0,newLst.Count)];
			return true;
		}
		upg = null;
		return false;
	}
	
	void OnGUI()
	{
		if(!selected) return;
		GUI.skin.label.fontSize = 18;
		GUI.skin.label.fontStyle = FontStyle.Bold;
		GUI.color = Color.white;
		GUI.Label(new Rect(1040,100,200,30),cellStats.cellName);
		GUI.skin.label.fontStyle = FontStyle.Normal;
		GUI.Label(new Rect(1040,130,200,30),"Health: "+cellStats.health);
		GUI.Label(new Rect(1040,160,200,30),"Damage: "+cellStats.damage);
		GUI.Label(new Rect(1040,190,200,30),"Range: "+cellStats.maxMove);
		GUI.Label(new Rect(1040,220,200,30),"Splits remaining: "+getSplitsRemaining());
		
		if(CanMakeMove()){
			GUI.skin.label.fontSize = 24;
			GUI.skin.label.fontStyle = FontStyle.Bold;
			GUI.Label(new Rect(1040,400,200,80),"Cell Order:");
			GUI.color = Color.green;
			GUI.skin.label.fontSize = 16;
			GUI.Label(new Rect(1040,440,200,80),currentMove.getString());
			
			if(playerCell){
				GUI.skin.label.fontSize = 24;
				GUI.enabled = canSplit();
				GUI.color = Color.white;
				if(GUI.Button(new Rect(1020,480,240,30),"Split Cell")){
					setNewCMove(new MoveType(Move.Split,0,0,null));
				}
				for(int i=0; i<cellStats.connectedCells.Length; i++){
					// Free supply is total minus reserved, clamped at zero so an over-reserved
					// side has every evolve button disabled.
					int toBeUsed = CellHolder.totalSupply(playerCell)-CellHolder.usedSupply(playerCell);
					if(toBeUsed<0) toBeUsed = 0;
					GUI.enabled = toBeUsed >= cellStats.connectedCells[i].supplyCost;
					if(GUI.Button(new Rect(1020,530+i*40,240,30),"Evolve To "+cellStats.connectedCells[i].cellName+" (supply: "+cellStats.connectedCells[i].supplyCost+")")){
						setNewCMove(new MoveType(Move.Evolve,0,0,cellStats.connectedCells[i]));
					}
				}
				if(currentMove.moveType==Move.Move){
					int xx = currentMove.actionX; int yy = currentMove.actionY;
					// Grid-to-world mapping that flips rows as 23-y; e.g. x=0, y=23 gives
					// (-345*scale, -345*scale).
					Vector3 pos = new Vector3((-345+xx*CellHolder.fieldSize)*CellHolder.scale,(-345 +(23-yy)*CellHolder.fieldSize)*CellHolder.scale,0f);
					for(int i=0; i<glowsArr.Length; i++){
						// Only the highlight at the chosen target square turns red; the others go
						// back to white.
						if(glowsArr[i].transform.position.x == pos.x && glowsArr[i].transform.position.y == pos.y){
							(glowsArr[i].renderer as SpriteRenderer).color = Color.red;
						}else{
							(glowsArr[i].renderer as SpriteRenderer).color = Color.white;
						}
						
					}
				}else{
					for(int i=0; i<glowsArr.Length; i++){
						(glowsArr[i].renderer as SpriteRenderer).color = Color.white;
					}
				}
			}
		}
		
	}
	
	public int getSplitsRemaining()
	{
		return cellStats.maxSplits-splitsMade;
	}
	
	public bool canSplit()
	{
		// A split needs a non-empty result from AvailableCells(x,y,1) and splits left.
		return CellHolder.AvailableCells(x,y,1).Length>0 && splitsMade<cellStats.maxSplits;
	}
	
	public bool Selected {
		get{return selected;}
		set{
			selected = value;
			if(selected){
				// Highlights are made only while this cell's side is moving, and move-target
				// highlights only for player cells.
				animObject = (GameObject)Instantiate(cellStats.animObject);
				if(CanMakeMove()){
					GridPosition[] tmpPos = CellHolder.AvailableCells(x,y);
					Vector3 pos = new Vector3((-345+x*CellHolder.fieldSize)*CellHolder.scale,(-345 +(23-y)*CellHolder.fieldSize)*CellHolder.scale,0f);
					cellGlow = (GameObject)Instantiate(cellStats.glowObject, pos, Quaternion.identity);
					(cellGlow.renderer as SpriteRenderer).color = Color.red;
					if(playerCell){
						glowsArr = new GameObject[tmpPos.Length];
						if(cellStats.glowObject!=null){
							// One highlight per square from AvailableCells, placed with the same
							// mapping OnGUI uses, so OnGUI can match them by position.
							for(int i=0; i<tmpPos.Length; i++){
								int xx = tmpPos[i].x;
								int yy = 23-tmpPos[i].y;
								Vector3 pos2 = new Vector3((-345+xx*CellHolder.fieldSize)*CellHolder.scale,(-345 +yy*CellHolder.fieldSize)*CellHolder.scale,0f);
								glowsArr[i] = (GameObject)Instantiate(cellStats.glowObject, pos2, Quaternion.identity);
							}
						}
					}
				}
			}else{
				Destroy(animObject);
				if(glowsArr!=null)
				for(int i=0; i<glowsArr.Length; i++){
					Destroy(glowsArr[i]);
				}
				if(cellGlow!=null) Destroy(cellGlow);
			}
		}
	}
	
	public MoveType GetCurrentMove {
		get{
			// Reading consumes the order: a split raises splitsMade and the cell is left with an
			// empty MoveType, so a second read returns the default.
			MoveType toReturn = currentMove;
			if(currentMove.moveType == Move.Split) splitsMade++;
			currentMove = new MoveType();
			return toReturn;
		}
	}
	
	public void setDefaultMoveType(bool cPlayer = true)
	{
		isPlayerMove = cPlayer;
		// Assigned directly, not through setNewCMove, so no split request or supply change is sent
		// to CellHolder here.
		if(cPlayer==playerCell && canSplit()) currentMove = new MoveType(Move.Split,0,0,null);
	}
	
	public bool SetCurrentMove(int nX, int nY, bool forceMove = false)
	{
		bool moveOK = false;
		GridPosition[] tmpPos = CellHolder.AvailableCells(x,y);
		for(int i=0;i<tmpPos.Length; i++){
			if(tmpPos[i].x==nX && tmpPos[i].y == nY) moveOK = true;
		}
		
		// The target must be among AvailableCells; non-player cells accept it only when forceMove
		// is true.
		if(!playerCell && !forceMove) moveOK = false;
	
		if(moveOK){
			
			setNewCMove(new MoveType(Move.Move, nX, nY, null));
			
		}
		
		return moveOK;
	}
	
	public CellManager EvolveTo(Cell _evo)
	{
		GameObject newCell = (GameObject)Instantiate(_evo.baseObject);
		CellManager newCManager = newCell.AddComponent<CellManager>();
		// The new cell keeps position, owner and behaviour, and adds this cell's supplyCost to its
		// own; e.g. a cost-2 cell evolving into a cost-3 type gets supplyCost 5.
		newCManager.SetCellOptions(_evo, x, y, playerCell, pBehaviour, cellStats.supplyCost);
		CellHolder.setPos(newCManager);
		Destroy(this.gameObject);
		return newCManager;
	}
	
	public bool Hit(int dmg)
	{
		return cellStats.hit(dmg);
	}
	
	public bool IsAlive{get{return cellStats.isAlive;}}
	
	public void DestroyCell()
	{
		Destroy(animObject);
		Destroy(this.gameObject);
	}
	
	public void SetCellOptions(Cell _stats, int _x, int _y, bool _plCell, AIBehaviour cellBehaviour, int additionalSupply = 0)
	{
		// Instantiate copies the stats asset, so hits and supply changes alter only this cell's
		// copy while realType keeps the shared original.
		cellStats = (Cell)Instantiate(_stats);
		cellStats.supplyCost += additionalSupply;
		realType = _stats;
		x = _x; y = _y;
		playerCell = _plCell;
		pBehaviour = cellBehaviour;
	}
	
	public Cell CellType{get{return realType;}}
	
	public int X {
		get{return x;}
		set{x = value;}
	}
	
	public int Y {
		get{return y;}
		set{y = value;}
	}
	
	public int MaxMove{get{return cellStats.maxMove;}}

}
