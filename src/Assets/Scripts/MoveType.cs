/*
 * Holds one chosen move: its kind, target coordinates and, for Evolve, the cell to become;
 * getString turns it into a label.
 */
using UnityEngine;

public enum Move{None, Move, Split, Evolve};

public struct MoveType
{
	public Move moveType;
	public int actionX;
	public int actionY;
	public Cell evolveTo;
	
	public MoveType(Move mType, int x, int y, Cell evo = null)
	{
		moveType = mType;
		actionX = x; actionY = y;
		evolveTo = evo;
	}
	public string getString()
	{
		if(moveType==Move.None) return "No Move";
		if(moveType==Move.Split) return "Split";
		// Only Evolve reads evolveTo, so other kinds can leave it out.
		if(moveType==Move.Evolve) return "Evolve To "+evolveTo.cellName;
		if(moveType==Move.Move) return "Move To "+actionX.ToString()+", "+actionY.ToString();
		return string.Empty;
	}
}
