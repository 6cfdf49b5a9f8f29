using UnityEngine;
using System.Collections.Generic;

public struct MoveTendecy
{
	/// <summary>
	/// Score of this option; a higher value is tried earlier.
	/// </summary>
	public float tend;
	public CompMove moveType;
	public MoveTendecy(float _tend, CompMove _cM)
	{
		tend = _tend;
		moveType = _cM;
	}
}

/// <summary>
/// Class <c>CellHolder</c> Static class that holds all the grid cells.
/// </summary>
public static class CellHolder {

	/// <value>The size of the playing grid</value>
	public const int gridSize = 24;
	/// <value>The distance between two cells</value>
	public const int fieldSize = 30;
	/// <value>Maximum number of pixels that a cell remain hidden behind UI</value>
	public const int offset = 280;
	public const int screenWidth = 1280;
	public const int screenHeight = 720;
	/// <value>The scaling that has to be applied to the pixel dimentions to get the local unity coordinates</value>
	public const float scale = 0.1f;
	public static AIBehaviour[] compAI;

	/// <summary>
	/// A reservation of target square pos by the cell standing at (x, y).
	/// </summary>
	private struct reservedMove{
		public GridPosition pos;
		public int x;
		public int y;
		public reservedMove(GridPosition pos, int x, int y)
		{
			this.pos = pos;
			this.x = x;
			this.y = y;
		}
	}

	/// <value>The information for all the cell positions</value>
	private static CellManager[,] cells = null;
	private static int[,] hits;
	private static int extraFood = 0;
	public static bool plMoveAtm = true;
	/// <value>If the cellholder has been initiated</value>
	public static bool inited = false;
	public static List<GameObject> oxygens = null;
	public static bool[,] oxygenExists = null;
	private static GameObject oxygenAnim = null;
	private static GridPosition selected = new GridPosition(-1, -1);
	private static List<reservedMove> blocked = null;

	/// <summary>
	/// Method <c>Init</c> Call this to initialize the space for cells.
	/// </summary>
	public static void Init(){
		// Init only allocates once; the accessors call it so the grid is created on first use.
		// After Clear it allocates again.
		if(!inited) {
			cells = new CellManager[gridSize, gridSize];
			for(int i = 0; i < gridSize; i++){
				for(int j = 0; j < gridSize; j++){
					cells[i, j] = null;
				}
			}
			blocked = new List<reservedMove>();
			hits = new int[gridSize, gridSize];
			oxygens = new List<GameObject>();
			oxygenExists = new bool[fieldSize, fieldSize];

			inited = true;
		}
	}

	/// <summary>
	/// Method <c>Clear</c> is called to remove every cell instance from holder and free memory.
	/// </summary>
	public static void Clear(){
		if(inited){
			inited = false;
			selected = new GridPosition(-1, -1);
			extraFood = 0;
			hits = null;
			blocked.Clear();
			blocked = null;
			for(int i = 0; i < gridSize; i++){
				for(int j = 0; j < gridSize; j++){
					if(cells[i, j] != null) cells[i, j].DestroyCell();
				}
			}
			cells = null;
			for(int i = 0; i < oxygens.Count; i++){
				Object.Destroy(oxygens[i]);
			}
			oxygens.Clear();
			oxygens = null;
			oxygenExists = null;
		}
	}

	/// <summary>
	/// Method <c>addCurrentMoveSupply</c> adds an amount of food the the total extra food. (moved from cell managers and every generated will be added here for stats sake)
	/// </summary>
	/// <param name="supply">The amount of food being added</param>
	public static void addCurrentMoveSupply (int supply)
	{
		extraFood += supply;
	}

	/// <summary>
	/// Method <c>setPos</c> sets the position of a cell given by an instance of CellManager
	/// </summary>
	/// <param name="manager">the Cell Manager instance in which the call was made</param>
	public static void setPos(CellManager manager){
		int x = manager.X;
		// Flips the row so that row 0 is drawn at the top.
		int y = gridSize - manager.Y - 1;
		// Centres the grid on the origin: column 0 maps to -34.5 and column 23 to (-345 + 690) *
		// 0.1 = 34.5.
		manager.gameObject.transform.position = new Vector3((-345 + x*fieldSize)*scale, (-345 + y*fieldSize)*scale, 0);
	}

	/// <summary>
	/// Method <c>instantiateNewCell</c> is called to generate a cell at a given place.
	/// </summary>
	/// <param name="posX">x coordinate at which the cell is generated</param>
	/// <param name="posY">y coordinate at which the cell is generated</param>
	/// <param name="cell">all the information that the cell contains</param>
	/// <param name="player">should the cell be player's or not</param>
	/// <returns>If the generation was successful returns true otherwise returns false</returns>
	public static bool instantiateNewCell(int posX, int posY, Cell cell, bool player, AIBehaviour behaviour = null){
		Init();
		// cells is indexed [row, column], i.e. [y, x].
		if(cells[posY, posX] != null) return false;
		GameObject cellObj = (GameObject) Object.Instantiate(cell.baseObject);
		CellManager cellManager = cellObj.AddComponent<CellManager>();
		cellManager.SetCellOptions(cell, posX, posY, player, behaviour);
		bool res = putCell(posX, posY, cellManager);
		if(!res) return false;
		setPos(cellManager);
		return true;
	}
		
	/// returns available cells within the given range for given positions
	public static GridPosition[] AvailableCells(int posX, int posY, int range){
		List<GridPosition> res = new List<GridPosition>();
		for(int i = posY - range; i <= posY + range; i++){
			for(int j = posX - range; j <= posX + range; j++){
				if(i >= 0 && i < gridSize && j >= 0 && j < gridSize){
					if(i != posY || j != posX){
						if(cells[i, j] == null){
							if(Mathf.Abs(i  - posY) == Mathf.Abs(j  - posX) || i == posY || j == posX){
								res.Add(new GridPosition(j, i));
							}
						}
					}
				}
			}
		}
		return res.ToArray();
	}

	/// <summary>
	/// A square counts as blocked only when it is reserved by a cell other than manager. If several
	/// entries reserve it, the last one decides.
	/// </summary>
	private static bool isBlocked(int x,int y,CellManager manager)
	{
		int j = -1;
		for(int i = 0; i < blocked.Count; i++)
		{
			if(blocked[i].pos.x == x && blocked[i].pos.y == y) 
			{
				j = i;
			}
		}
		if(j == -1) return false;
		return blocked[j].x != manager.X || blocked[j].y != manager.Y;
	}

	/// <summary>
	/// Same pattern as above, using the cell's MaxMove, and it also skips squares reserved by other
	/// cells.
	/// </summary>
	public static GridPosition[] AvailableCells(int posX, int posY){
		List<GridPosition> res = new List<GridPosition>();
		CellManager man = cells[posY, posX];
		for(int i = posY - man.MaxMove; i <= posY + man.MaxMove; i++){
			for(int j = posX - man.MaxMove; j <= posX + man.MaxMove; j++){
				if(i >= 0 && i < gridSize && j >= 0 && j < gridSize){
					if(i != posY || j != posX){
						if(cells[i, j] == null){
							if(!isBlocked(j, i, cells[posY, posX])){
								if(Mathf.Abs(i  - posY) == Mathf.Abs(j  - posX) || i == posY || j == posX){
									res.Add(new GridPosition(j, i));
								}
							}
						}
					}
				}
			}
		}
		return res.ToArray();
	}

	/// <summary>
	/// Method <c>MoveCell</c> is called to change the position of a cell. Note: used only to move existing cells, to instantiate new cells instantiateNewCell method must be called.
	/// </summary>
	/// <param name="manager">the Cell Manager instance in which the call was made</param>
	/// <param name="posX">new x coordinate of the cell</param>
	/// <param name="posY">new y coordinate of the cell</param>
	/// <returns>If the move was successful returns true otherwise returns false</returns>
	public static bool MoveCell(CellManager manager, int posX, int posY){
		int x = manager.X;
		int y = manager.Y;
		return MoveCell(x, y, posX, posY);
	}

	public static bool MoveCell(int posX1, int posY1, int posX2, int posY2){
		if(posX1 < 0 || posX1 >= gridSize || posY1 < 0 || posY1 >= gridSize ||
			posX2 < 0 || posX2 >= gridSize || posY2 < 0 || posY2 >= gridSize) return false;
		// Only targets listed by AvailableCells are accepted, so reserved, occupied or
		// out-of-reach squares fail.
		GridPosition[] gp = AvailableCells(posX1, posY1);
		for(int i = 0; i < gp.Length; i++){
			if(gp[i].x == posX2 && gp[i].y == posY2){
				cells[posY2, posX2] = cells[posY1, posX1];
				cells[posY2, posX2].X = posX2;
				cells[posY2, posX2].Y = posY2;
				setPos(cells[posY2, posX2]);
				cells[posY1, posX1] = null;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Method <c>putCell</c> puts existing cell at a given place.
	/// </summary>
	/// <param name="posX">x coordinate of the cell to be put</param>
	/// <param name="posY">y coordinate of the cell to be put</param>
	/// <param name="cell">Cell Manager instance that needs to be moved</param>
	/// <returns>If the move was successful returns true otherwise returns false</returns>
	public static bool putCell(int posX, int posY, CellManager cell){
		Init();
		if(cells[posY, posX] != null) return false;
		cells[posY, posX] = cell;
		cell.X = posX;
		cell.Y = posY;
		return true;
	}

	/// checks if the cell with given coordinates is free
	public static bool cellFree(int posX, int posY){
		Init();
		return cells[posY, posX] == null;
	}

	/// returns the cell at given coordinates
	public static CellManager getCell(int posX, int posY){
		Init();
		return cells[posY, posX];
	}

	/// removes the cell with given cell object and returns its object
	public static CellManager emptyCell(CellManager manager){
		Init();
		return emptyCell(manager.X, manager.Y);
	}

	/// removes the cell with given coordinates and returns its object
	public static CellManager emptyCell(int posX, int posY){
		Init();
		// Returns the occupant, or null if the square was empty. The cell object is not destroyed.
		CellManager res = cells[posY, posX];
		cells[posY, posX] = null;
		return res;
	}

	/// Method that is called when grid position is clicked
	public static void OnClick(GridPosition pos)
	{
		if(inited)
		{
			Object.Destroy(oxygenAnim);
			// (-1, -1) means nothing is selected.
			if(selected.x == -1 && selected.y == -1)
			{
				if(cells[pos.y, pos.x] != null)
				{
					selected = pos;
					cells[pos.y, pos.x].Selected = true;
				}
				else if(oxygenExists[pos.y, pos.x])
				{
					oxygenAnim = (GameObject) Object.Instantiate(InstCell.animOxygen);
				}
			}
			else if(selected.x != pos.x || selected.y != pos.y)
			{
				if(cells[pos.y, pos.x] != null)
				{
					cells[selected.y, selected.x].Selected = false;
					cells[pos.y, pos.x].Selected = true;
					selected = pos;
				}
				else
				{
					bool moved = cells[selected.y, selected.x].SetCurrentMove(pos.x, pos.y, false);
					if(moved)
					{
						int j = -1;
						for(int i = 0; i < blocked.Count; i++){
							if(blocked[i].x == selected.x && blocked[i].y == selected.y) 
							{
								j = i;
							}
						}

						// Keeps at most one reservation per origin cell by retargeting the
						// existing one.
						if(j > -1)
						{
							reservedMove r = blocked[j];
							r.pos = new GridPosition(pos.x, pos.y);
							blocked[j] = r;
						}
						else
						{
							blocked.Add(new reservedMove(new GridPosition(pos.x, pos.y), selected.x, selected.y));
						}
					}
					else
					{
						int j = -1;
						for(int i = 0; i < blocked.Count; i++){
							if(blocked[i].pos.x == pos.x && blocked[i].pos.y == pos.y) 
							{
								j = i;
							}
						}

						// A failed move deselects the cell unless the clicked square is reserved,
						// so the selection stays.
						if(j == -1)
						{
							cells[selected.y, selected.x].Selected = false;
							selected = new GridPosition(-1, -1);
						}
					}
				}
			}
			else
			{
				cells[selected.y, selected.x].Selected = false;
				selected = new GridPosition(-1, -1);
			}
		}
	}

	/// <summary>
	/// Method <c>updateEverything</c> Updates cell positions, damages and evolutions based on current information and planned actions
	/// </summary>
	/// <param name="AIMove">If true the computer plans its moves next, otherwise the player does</param>
	public static void updateEverything(bool AIMove)
	{
		extraFood = 0;
		// All damage is gathered into hits before any is applied, so cells damage each other at
		// once, whatever the scan order.
		for(int i = 0; i < gridSize; i++) { for(int j = 0; j < gridSize; j++) hits[i, j] = 0; }
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null)
				{
					cells[i, j].Selected = false;
					for(int k = i - 1; k <= i + 1; k++){
						for(int l = j - 1; l <= j + 1; l++){
							if(k >= 0 && k < gridSize && l >= 0 && l < gridSize){
								if(k != i || l != j){
									if(cells[k, l] != null)
									{
										if(cells[i, j].PlayerCell !=  cells[k, l].PlayerCell)
										{
											// Each cell deals its damage to every opposing
											// neighbour in the 8 surrounding squares. A cell with
											// three enemy neighbours of damage 2 takes 6.
											hits[k, l] += cells[i, j].CellStats.damage;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null){
					bool alive = cells[i, j].Hit(hits[i, j]);
					if(!alive)
					{
						// A dead cell's square is reserved with origin (-1, -1), which no cell can
						// match. Moves and splits later in this update therefore cannot land
						// there.
						blocked.Add(new reservedMove(new GridPosition(j, i), -1, -1));
						cells[i, j].DestroyCell();
						cells[i, j] = null;
					}
				}
			}
		}
		// Moves, evolutions and splits run only after the dead cells are gone, so freed squares
		// are not entered this update.
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null){
					cells[i, j].Selected = false;
					MoveType moveType = cells[i, j].GetCurrentMove;
					if(moveType.moveType == Move.Move)
					{
						MoveCell(cells[i, j], moveType.actionX, moveType.actionY);
					}
					else if(moveType.moveType == Move.Evolve)
					{
						cells[i, j] = cells[i, j].EvolveTo(moveType.evolveTo);
					}
					else if(moveType.moveType == Move.Split)
					{
						bool spawned = false;
						// A split spawns into the first free, unreserved neighbour in row order,
						// starting top-left.
						for(int k = i - 1; k <= i + 1; k++){
							for(int l = j - 1; l <= j + 1; l++){
								if(!spawned && k >= 0 && k < gridSize && l >= 0 && l < gridSize){
									if(k != i || l != j){
										if(cells[k, l] == null && !isBlocked(l, k, cells[i,j]))
										{
											instantiateNewCell(l, k, cells[i,j].CellType, cells[i,j].PlayerCell, cells[i, j].GetCurrentBehaviour());
											spawned = true;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		selected = new GridPosition(-1, -1);
		// Reservations only last one planning round and are dropped once the moves resolve.
		blocked.Clear();
		// The next planning phase only starts while the holder is still inited.
		if (inited) {
			if(AIMove)
			{
				for(int i = 0; i < gridSize; i++)
				{
					for(int j = 0; j < gridSize; j++)
					{
						if(cells[i, j] != null)
						{
							cells[i, j].setDefaultMoveType(false);
						}
					}
				}
				// Set before the AI plans so that usedSupply leaves extraFood out of the player's
				// total.
				plMoveAtm = false;
				MakeMoveAI();
			}
			else
			{

				for(int i = 0; i < gridSize; i++)
				{
					for(int j = 0; j < gridSize; j++)
					{
						if(cells[i, j] != null)
						{
							cells[i, j].setDefaultMoveType();
						}
					}
				}
				plMoveAtm = true;
			}
		}
	}

	/// <summary>
	/// Method <c>InitAllPlayerMoves</c> is run before the player decides his updates. It sets the default move type of every cell on the grid.
	/// </summary>
	public static void InitAllPlayerMoves(){
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null){
					cells[i, j].setDefaultMoveType();
				}
			}
		}
	}
	// Method that returns a number of cells in game by a personality
	public static int getPopulation(AIBehaviour cB)
	{
		int val = 0;
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null){
					// Player cells are counted regardless of cB.
					if(cells[i, j].PlayerCell || cells[i, j].GetCurrentBehaviour() == cB)
					val++;
				}
			}
		}
		return val;
	}

	// Method that returns closest player cell position, its row in x and its column in y
	public static GridPosition getClosestPlayer(int row, int col)
	{
		float dist = -1;
		GridPosition val = new GridPosition(0, 0);
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null && cells[i, j].PlayerCell){
					float d = Mathf.Sqrt((i - row)*(i - row) + (j - col)*(j - col));
					if(dist < 0 || dist > d)
					{
						val = new GridPosition(i, j);
						dist = d;
					} 
				}
			}
		}
		return val;
	}

	// Method that returns a number of instances of cells that hold such personality and have the option to split
	public static int countDuplicateble(AIBehaviour cB)
	{
		int val = 0;
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null && !cells[i, j].PlayerCell && cells[i, j].GetCurrentBehaviour() == cB && cells[i, j].canSplit()){
					val++;
				}
			}
		}
		return val;
	}

	// Method where Ai checks all the cells and sets moves for them.
	public static void MakeMoveAI()
	{
		int count = 0;
		int extraSupply = 0;
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null && !cells[i, j].PlayerCell){
					AIBehaviour curBehaviour = cells[i, j].GetCurrentBehaviour();
					int moves = AvailableCells(j, i).Length;
					MoveTendecy[] tends = new MoveTendecy[4];
					int supplyTotal = totalSupply(false, cells[i, j].GetCurrentBehaviour()) + extraSupply;
					int supplyUsed = usedSupply(false, cells[i, j].GetCurrentBehaviour());
					// Each score is weight times the behaviour's tendency, and the highest is
					// tried first. Split falls off linearly with duplicable cells plus splits
					// already planned this pass: 4 + 1 gives (1 - 0.5) * 50 = 25, and 10 or more
					// gives 0.
					tends[0] = new MoveTendecy((1 - Mathf.Clamp01((countDuplicateble(curBehaviour) + count)/10f)) * 50 * curBehaviour.splitTendency, CompMove.Split);
					// Supply favours a low free margin (total - used). A margin of 0 or less gives
					// the full 100; a margin of 5 gives 0 + (1 - 0.5) * 30 = 15, plus up to 6 more
					// when all 8 moves are open.
					tends[1] = new MoveTendecy(((1 - Mathf.Clamp01(supplyTotal - supplyUsed))*100 + (1 - Mathf.Clamp01((supplyTotal - supplyUsed)/10f))*30 + (moves/8f)*6)*curBehaviour.additionalSupplyTendency, CompMove.Supply);
					tends[2] = new MoveTendecy((cells[i, j].CellStats.damage/2f * 100)*curBehaviour.attackTendency, CompMove.Attack);
					// Upgrade grows 5 per free supply and loses up to 0.5 as the cell gains open
					// moves.
					tends[3] = new MoveTendecy(((supplyTotal - supplyUsed) * 5 - (moves/8f) * 0.5f)*curBehaviour.upgradeTendecy, CompMove.Upgrade);
					// Sorts the four tendencies into descending order by swapping, so the loop
					// below tries the strongest first.
					for(int k = 0; k < 4; k++)
					{
						for(int l = k + 1; l < 4; l++)
						{
							if(tends[k].tend < tends[l].tend)
							{
								MoveTendecy m = tends[k];
								tends[k] = tends[l];
								tends[l] = m;
							}
						}
					}
					bool movedBool = false;
					// Falls through to the next tendency whenever the preferred move is
					// unavailable, so a cell ends with at most one planned move.
					for(int k = 0; k < 4 && !movedBool; k++)
					{
						if(tends[k].moveType == CompMove.Split && cells[i, j].canSplit())
						{
							count++;
							cells[i, j].setNewCMove(new MoveType(Move.Split, 0, 0));
							movedBool = true;
						}
						Cell newCell;
						if(tends[k].moveType == CompMove.Supply && cells[i, j].getUpgrade(true, out newCell))
						{
							cells[i, j].setNewCMove(new MoveType(Move.Evolve, 0, 0, newCell));
							movedBool = true;
							// Counts supply from evolutions planned earlier in this pass, so later
							// cells see the margin after those evolutions.
							extraSupply += newCell.supplyAdd;
						}
						if(tends[k].moveType == CompMove.Upgrade && cells[i, j].getUpgrade(false, out newCell))
						{
							cells[i, j].setNewCMove(new MoveType(Move.Evolve, 0, 0, newCell));
							movedBool = true;
						}
						if(tends[k].moveType == CompMove.Attack && anyCellsAlive())
						{
							// The row is returned in x and the column in y, which is why the next
							// call passes closest.y as the x coordinate.
							GridPosition closest = getClosestPlayer(i, j);
							GridPosition[] availCells = AvailableCells(closest.y, closest.x);
							for(int l = 0; l < availCells.Length && !movedBool; l++)
							{
								// Tries the longest step first. Each axis distance is capped at m,
								// then a diagonal, horizontal or vertical move is chosen from
								// whichever axis is larger.
								for(int m = cells[i, j].MaxMove; m > 0; m--)
								{
									int diffX = availCells[l].x - j;
									// A zero difference still yields 0, because Min(0, m) is 0.
									diffX = GetSign(diffX) * Mathf.Min(Mathf.Abs(diffX), m);
									int diffY = availCells[l].y - i;
									diffY = GetSign(diffY) * Mathf.Min(Mathf.Abs(diffY), m);
									if(!movedBool && Mathf.Abs(diffX) == Mathf.Abs(diffY))
									{
										movedBool = cells[i, j].SetCurrentMove(j + diffX, i + diffY, true);
									}
									if(!movedBool && Mathf.Abs(diffX) > Mathf.Abs(diffY))
									{
										movedBool = cells[i, j].SetCurrentMove(j + diffX, i, true);
									}
									if(!movedBool && Mathf.Abs(diffX) < Mathf.Abs(diffY))
									{
										movedBool = cells[i, j].SetCurrentMove(j, i + diffY, true);
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	public static int GetSign(int a)
	{
		if(a > 0) return 1;
		return -1;
	}

	/// spawns a cell next to requested cells
	public static void requestSplit(CellManager manager)
	{
		bool spawned = false;
		for(int i = manager.Y - 1; i <= manager.Y + 1; i++){
			for(int j = manager.X - 1; j <= manager.X + 1; j++){
				if(!spawned && i >= 0 && i < gridSize && j >= 0 && j < gridSize){
					if(i != manager.Y || j != manager.X){
						if(cells[i, j] == null && !isBlocked(j, i, cells[manager.Y,manager.X]))
						{
							int j1 = -1;
							for(int y = 0; y < blocked.Count; y++){
								if(blocked[y].x == selected.x)
								{
									if(blocked[y].y == selected.y)
									{
										j1 = y;
									}
								}
							}

							if(j1 > -1)
							{
								reservedMove r = blocked[j1];
								r.pos = new GridPosition(j, i);
								blocked[j1] = r;
							}
							else
							{
								blocked.Add(new reservedMove(new GridPosition(j, i), manager.X, manager.Y));
							}
							spawned = true;
						}
					}
				}
			}
		}
	}

	// Method that removes a cell marked as blocked.
	public static void cancelMove(CellManager manager)
	{
		// Removes only the first reservation made by this cell; setting j to Count ends the loop.
		for(int j = 0; j < blocked.Count; j++){
			if(blocked[j].x == manager.X)
			{
				if(blocked[j].y == manager.Y)
				{
					blocked.RemoveAt(j);
					j = blocked.Count;
				}
			}
		}
	}

	public static int totalSupply(bool pl, AIBehaviour cB = null)
	{
		int i = 0;
		for(int k = 0; k < gridSize; k++){
			for(int l = 0; l < gridSize; l++){
				if(cells[k, l] != null && cells[k, l].PlayerCell == pl)
				{
					// Player totals include every player cell; AI totals include only cells with
					// behaviour cB.
					if(cells[k, l].PlayerCell || cells[k, l].GetCurrentBehaviour() == cB)
					{
						i += cells[k, l].CellStats.supplyAdd;
						// Every square with oxygen adds 5 to the supply of the cell standing on
						// it.
						if(oxygenExists[k, l])
						{
							i += 5;
						}
					}
				}
			}
		}
		return i;
	}
	public static int usedSupply(bool pl, AIBehaviour cB = null)
	{
		int i = 0;
		for(int k = 0; k < gridSize; k++){
			for(int l = 0; l < gridSize; l++){
				if(cells[k, l] != null && cells[k, l].PlayerCell == pl)
				{
					if(cells[k, l].PlayerCell || cells[k, l].GetCurrentBehaviour() == cB)
					{
						i += cells[k, l].CellStats.supplyCost;
					}
				}
			}
		}
		int n = extraFood;
		// While the AI is moving, the player's used supply leaves extraFood out.
		if(!plMoveAtm)
		{
			if(pl) n = 0;
		}
		return i + n;
	}
	public static bool anyCellsAlive()
	{
		Init();
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null && cells[i, j].PlayerCell){
					return true;
				}
			}
		}
		return false;
	}
	public static bool anyStemCellsAlive()
	{
		Init();
		for(int i = 0; i < gridSize; i++){
			for(int j = 0; j < gridSize; j++){
				if(cells[i, j] != null && cells[i, j].PlayerCell && cells[i, j].CellStats.StemCell){
					return true;
				}
			}
		}
		return false;
	}


}

public struct GridPosition
{
	public int x;
	public int y;
	public GridPosition(int _x, int _y)
	{
		x = _x;
		y = _y;
	}
}
