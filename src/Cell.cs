/*
 * Cell stats as a ScriptableObject; hit and addXp mutate health and damage in place.
 */
using UnityEngine;

public class Cell : ScriptableObject
{
    public string cellName = "DefaultCell";
    public GameObject baseObject;
    public GameObject animObject;
    public GameObject glowObject;

    public int health = 1;
    public int damage;
    public int maxMove;
    public int maxSplits;
    public int healthPerXp;
    public int damagePerXp;
    public int xpValue;
    public int supplyCost;
    public int supplyAdd;
		public bool StemCell;
    public Cell[] connectedCells;

    /// <summary>
    /// Health 1, dmg 1 leaves 0 and returns false.
    /// </summary>
    public bool hit(int dmg)
    {
        health -= dmg;
        return health > 0;
    }

    /// <summary>
    /// Xp scales both per-xp gains; xp 2 with healthPerXp 3 adds 6 health.
    /// </summary>
    public void addXp(int xp)
    {
        health += healthPerXp * xp;
        damage += damagePerXp * xp;

    }

    public bool isAlive { get { return health > 0; } }
}
