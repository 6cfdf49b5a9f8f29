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
    private string tekst = "1";

    private bool showError;
    private float time;
    
    public AIBehaviour[] behaviours;

    private void addOxygen(int x, int y)
    {
        GameObject newOxygen = (GameObject)Instantiate(baseOxygen);
        newOxygen.transform.position = new Vector3((-345 + x * 30) * 0.1f, (-345 + (23 - y) * 30) * 0.1f, 0);
        CellHolder.oxygens.Add(newOxygen);
        CellHolder.oxygenExists[y, x] = true;
    }

    void Start()
    {
        showError = false;
        CellHolder.compAI = behaviours;
        animOxygen = baseOxygenAnim;
    }

    // Update is called once per frame
    void Update()
    {
        if (CellHolder.inited)
        {
            AnimationGroup animOrgan = organ.GetComponentInChildren<AnimationGroup>();

            int g = CellHolder.usedSupply(true) / organLvlScale;

            g = Mathf.Clamp(g, 0, 4);

            animOrgan.animacije[0].setFrame(g);

            if (!CellHolder.plMoveAtm)
            {
                if (g == 4)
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
        tekst = GUI.TextField(new Rect(210, 540, 50, 30), tekst, tempStyle);


        if (GUI.Button(new Rect(20, 580, 240, 30), "New game"))
        {

            if (!int.TryParse(tekst, out lvl))
                lvl = 0;

            if (lvl < 101 && lvl > 0)
            {
                InitLevel((lvl-1)*organLvlScale + 25);
                showError = false;
            }
            else
            {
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

        int critCell = n / 4;
        int ostatakCell = n / 2;

        int centerX = Random.Range(organLvlScale, 12);
        int centerY = Random.Range(organLvlScale, 12);

        ArrayList usedCells = new ArrayList();

        int usedCellsCount = 0;
        GridPosition[] temp = CellHolder.AvailableCells(centerX, centerY, 1);

        foreach (GridPosition g in temp)
            usedCells.Add(g);
        usedCellsCount += temp.Length;
 
        for (int i = 1; i < critCell; i++)
        {
            int random = Random.Range(0, usedCellsCount);
            GridPosition newcell;
            newcell = new GridPosition();
            int t = 0;


            foreach (GridPosition g in usedCells)
            {
                if (t == random)
                    newcell = g;
                t++;
            }
            usedCells.Remove(newcell);

            CellHolder.instantiateNewCell(newcell.x, newcell.y, toInst1, true);

            GridPosition[] pop = CellHolder.AvailableCells(newcell.x, newcell.y, 1);
            foreach (GridPosition g in pop)
                if (!usedCells.Contains(g))
                    usedCells.Add(g);
            usedCellsCount = usedCells.Count;

        }

        int[,] coords = { { 0, 0 }, { 23, 0 }, { 23, 23 }, { 0, 23 } };

        int numStem = Random.Range(2, 5);
        int numCell = ostatakCell / numStem;

        int cornerStart = Random.Range(0, 4);
        int corner = cornerStart;

        for (int i = 0; i < numStem; i++)
        {

            ArrayList usedCellsOponent = new ArrayList();


            CellHolder.instantiateNewCell(coords[corner, 0], coords[corner, 1], toInst2, false, CellHolder.compAI[ Random.Range(0, CellHolder.compAI.Length)]);
            GridPosition[] temp1 = CellHolder.AvailableCells(coords[corner, 0], coords[corner, 1], 1);
            foreach (GridPosition g in temp1)
                usedCellsOponent.Add(g);

            int usedCellsCountOponent = 0;
            usedCellsCountOponent += temp1.Length;

            for (int j = 0; j < numCell && usedCellsCountOponent > 0; j++)
            {
                int rand = Random.Range(0, usedCellsCountOponent);
                GridPosition newcell1 = new GridPosition(-1, -1);
                int l = 0;

                foreach (GridPosition g in usedCellsOponent)
                {
                    if (l == rand)
                        newcell1 = g;
                    l++;
                }
                usedCellsOponent.Remove(newcell1);

                CellHolder.instantiateNewCell(newcell1.x, newcell1.y, toInst2, false, CellHolder.compAI[Random.Range(0, CellHolder.compAI.Length)]);
                GridPosition[] pop1 = CellHolder.AvailableCells(newcell1.x, newcell1.y, 1);
                foreach (GridPosition g in pop1)
                    if (!usedCellsOponent.Contains(g))
                        usedCellsOponent.Add(g);
                usedCellsCountOponent = usedCellsOponent.Count;

            }

            corner = (corner + 1) % 4;
        }



        int rememberX = centerX;
        int rememberY = centerY;

        int oxy = Random.Range(2, 4);

        for (int i = 0; i < oxy; i++)
        {
            ArrayList usedCellsOxygen = new ArrayList();
            int usedCellsCountOxygen = 0;
            GridPosition[] temp5 = CellHolder.AvailableCells(centerX, centerY, 20);

            foreach (GridPosition g in temp5)
                if (!CellHolder.oxygenExists[g.y, g.x])
                    usedCellsOxygen.Add(g);
            usedCellsCountOxygen = usedCellsOxygen.Count;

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

        int nmn = Random.Range(4, organLvlScale);

        for (int i = 0; i < nmn; i++)
        {
            ArrayList usedCellsMonsters = new ArrayList();
            int usedCellsCountMonster = 0;
            GridPosition[] temp4 = CellHolder.AvailableCells(centerX, centerY, 20);

            foreach (GridPosition g in temp4)
                usedCellsMonsters.Add(g);
            usedCellsCountMonster += temp4.Length;

            int random = Random.Range(0, usedCellsCountMonster);
            int t = 0;
            foreach (GridPosition g in temp4)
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
