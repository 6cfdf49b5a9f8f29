/*
 * Runs a game session by building a random level on the shared CellHolder grid, drawing the level,
 * new game and quit controls, and checking for the end of the game. Start hands the inspector-set
 * AI behaviours and oxygen animation to static state. The New game button parses the level and
 * calls InitLevel, which clears and inits CellHolder, then places player cells, computer stem
 * colonies, oxygen and monster cells before initialising player moves. Update turns the used
 * supply into an organ frame and loads the victory or lose scene.
 */
using UnityEngine;
using System.Collections;

public class InstCell : MonoBehaviour
{
    private const int organLvlScale = 10;

    public Cell toInst1;
    public Cell toInst2;
    public Cell toInst3;
    public GameObject baseOxygen;
    public GameObject baseOxygenAnim;
    public static GameObject animOxygen;

    public GameObject organ;
    private int lvl = 1;
    private string levelText = "1";

    private bool showError;
    private float time;
    
    public AIBehaviour[] behaviours;

    private void addOxygen(int x, int y)
    {
        GameObject newOxygen = (GameObject)Instantiate(baseOxygen);
        // Column x and row y become world coordinates; the row is flipped with 23 - y, so row 0 is
        // at the top, and oxygenExists is indexed row first.
        newOxygen.transform.position = new Vector3((-345 + x * CellHolder.fieldSize) * CellHolder.scale, (-345 + (23 - y) * CellHolder.fieldSize) * CellHolder.scale, 0);
        CellHolder.oxygens.Add(newOxygen);
        CellHolder.oxygenExists[y, x] = true;
    }

    void Start()
    {
        showError = false;
        // InitLevel picks computer and monster behaviours from CellHolder.compAI, which this
        // fills.
        CellHolder.compAI = behaviours;
        animOxygen = baseOxygenAnim;
    }

    // Update is called once per frame
    void Update()
    {
        if (CellHolder.inited)
        {
            AnimationGroup animOrgan = organ.GetComponentInChildren<AnimationGroup>();

            // Every 10 supply is one organ frame: 37 gives frame 3, and 40 or more is clamped to
            // 4, which is the win condition below.
            int organFrame = CellHolder.usedSupply(true) / organLvlScale;

            organFrame = Mathf.Clamp(organFrame, 0, 4);

            animOrgan.animacije[0].setFrame(organFrame);

            if (!CellHolder.plMoveAtm)
            {
                if (organFrame == 4)
                {
                    CellHolder.Clear();
                    Application.LoadLevel("victory");
                    return;
                }

                if (!CellHolder.anyStemCellsAlive())
                {
                    CellHolder.Clear();
                    Application.LoadLevel("lose");
                    return;
                }
            }
            
        }
    }

    void OnGUI()
    {
        GUI.skin.label.fontSize = 18; GUI.skin.label.fontStyle = FontStyle.Normal;

        GUIStyle tempStyle = new GUIStyle(GUI.skin.textField);

        tempStyle.alignment = TextAnchor.MiddleCenter;
        GUI.Label(new Rect(20, 540, 210, 30), "Level:");
        levelText = GUI.TextField(new Rect(210, 540, 50, 30), levelText, tempStyle);


        if (GUI.Button(new Rect(20, 580, 240, 30), "New game"))
        {

            // Unparseable text becomes 0 so it falls into the error branch.
            if (!int.TryParse(levelText, out lvl))
                lvl = 0;

            if (lvl < 101 && lvl > 0)
            {
                // Level 3 gives n = (3-1)*10+25 = 45, which InitLevel turns into 11 player cells
                // and 22 computer cells.
                InitLevel((lvl-1)*organLvlScale + 25);
                showError = false;
            }
            else
            {
                // The time is stored so the error label below hides itself after two seconds.
                time = Time.time;
                showError = true;
            }

        }

        if (GUI.Button(new Rect(20, 620, 240, 30), "Quit"))
        {
            Application.Quit();
        }

        if (showError)
        {
            GUI.Label(new Rect(300, 20, 500, 40), "You must choose level between 1 and 100.");
            if (Time.time - time > 2)
                showError = false;

        }
    }


    private void InitLevel(int n)
    {
        CellHolder.Clear();
        CellHolder.Init();

        int numPlayerCells = n / 4;
        int numComputerCells = n / 2;

        // Random.Range with ints excludes the upper bound, so the centre is 10 or 11 on each axis.
        int centerX = Random.Range(10, 12);
        int centerY = Random.Range(10, 12);

        ArrayList usedCells = new ArrayList();

        GridPosition[] centerNeighbours = CellHolder.AvailableCells(centerX, centerY, 1);

        foreach (GridPosition g in centerNeighbours)
            usedCells.Add(g);
        int usedCellsCount = centerNeighbours.Length;
 
        // The player colony grows from a frontier of free neighbours: each step walks the
        // ArrayList to a random index, removes that entry, places a player cell there and adds its
        // neighbours not yet listed. Starting at 1 places numPlayerCells - 1 cells.
        for (int i = 1; i < numPlayerCells; i++)
        {
            int random = Random.Range(0, usedCellsCount);
            GridPosition newcell = new GridPosition();
            int t = 0;


            foreach (GridPosition g in usedCells)
            {
                if (t == random)
                    newcell = g;
                t++;
            }
            usedCells.Remove(newcell);

            CellHolder.instantiateNewCell(newcell.x, newcell.y, toInst1, true);

            GridPosition[] neighbours = CellHolder.AvailableCells(newcell.x, newcell.y, 1);
            foreach (GridPosition g in neighbours)
                if (!usedCells.Contains(g))
                    usedCells.Add(g);
            usedCellsCount = usedCells.Count;

        }

        int[,] coords = { { 0, 0 }, { 23, 0 }, { 23, 23 }, { 0, 23 } };

        int numStem = Random.Range(2, 5);
        // Computer cells are split among 2 to 4 stems; for n = 45 and 3 stems, each stem gets 22 /
        // 3 = 7 cells.
        int numCell = numComputerCells / numStem;

        int cornerStart = Random.Range(0, 4);
        // Corners are visited in order from a random start, so with at most 4 stems each goes to a
        // different corner.
        int corner = cornerStart;

        for (int i = 0; i < numStem; i++)
        {

            ArrayList usedCellsOponent = new ArrayList();


            CellHolder.instantiateNewCell(coords[corner, 0], coords[corner, 1], toInst2, false, CellHolder.compAI[ Random.Range(0, CellHolder.compAI.Length)]);
            GridPosition[] cornerNeighbours = CellHolder.AvailableCells(coords[corner, 0], coords[corner, 1], 1);
            foreach (GridPosition g in cornerNeighbours)
                usedCellsOponent.Add(g);

            int usedCellsCountOponent = cornerNeighbours.Length;

            // Same frontier growth as the player's, but it stops early if a corner runs out of
            // free neighbours.
            for (int j = 0; j < numCell && usedCellsCountOponent > 0; j++)
            {
                int random = Random.Range(0, usedCellsCountOponent);
                GridPosition newcell = new GridPosition(-1, -1);
                int t = 0;

                foreach (GridPosition g in usedCellsOponent)
                {
                    if (t == random)
                        newcell = g;
                    t++;
                }
                usedCellsOponent.Remove(newcell);

                CellHolder.instantiateNewCell(newcell.x, newcell.y, toInst2, false, CellHolder.compAI[Random.Range(0, CellHolder.compAI.Length)]);
                GridPosition[] neighbours = CellHolder.AvailableCells(newcell.x, newcell.y, 1);
                foreach (GridPosition g in neighbours)
                    if (!usedCellsOponent.Contains(g))
                        usedCellsOponent.Add(g);
                usedCellsCountOponent = usedCellsOponent.Count;

            }

            corner = (corner + 1) % 4;
        }



        int rememberX = centerX;
        int rememberY = centerY;

        // Each oxygen is placed within radius 20 of the previous one, a random walk from the
        // centre that skips squares already holding oxygen; the centre is restored afterwards for
        // the monsters.
        int numOxygen = Random.Range(2, 4);

        for (int i = 0; i < numOxygen; i++)
        {
            ArrayList usedCellsOxygen = new ArrayList();
            GridPosition[] nearby = CellHolder.AvailableCells(centerX, centerY, 20);

            foreach (GridPosition g in nearby)
                if (!CellHolder.oxygenExists[g.y, g.x])
                    usedCellsOxygen.Add(g);
            int usedCellsCountOxygen = usedCellsOxygen.Count;

            int random = Random.Range(0, usedCellsCountOxygen);
            int t = 0;
            foreach (GridPosition g in usedCellsOxygen)
            {
                if (t == random)
                {
                    centerX = g.x;
                    centerY = g.y;
                }
                t++;
            }
            addOxygen(centerX, centerY);
        }

        centerX = rememberX;
        centerY = rememberY;

        // 4 to 9 monsters are placed by the same walk, all using the first AI behaviour.
        int numMonsters = Random.Range(4, 10);

        for (int i = 0; i < numMonsters; i++)
        {
            GridPosition[] nearby = CellHolder.AvailableCells(centerX, centerY, 20);

            int random = Random.Range(0, nearby.Length);
            int t = 0;
            foreach (GridPosition g in nearby)
            {
                if (t == random)
                {
                    centerX = g.x;
                    centerY = g.y;
                }
                t++;
            }
            CellHolder.instantiateNewCell(centerX, centerY, toInst3, false, CellHolder.compAI[0]);
        }

        CellHolder.InitAllPlayerMoves();

    }



}
