/*
 * Exercises CellHolder's board rules directly, without running frames, on the cell types that
 * Example.Setup builds. The board is static and shared, so parallel test runs are turned off and
 * the constructor rebuilds the types and resets the board before every test. Each test places
 * cells with Put, runs orders, fights or turns through CellHolder, and checks squares, stats and
 * supply.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The board rules of CellHolder, on cells made as the game makes them
public class BoardTests
{
	/// <summary>
	/// The index follows the order Setup passes the connected types: blood first, killer second.
	/// </summary>
	static Cell blood { get { return Example.stemCell.connectedCells[0]; } }
	static Cell killer { get { return Example.stemCell.connectedCells[1]; } }

	public BoardTests()
	{
		Example.Setup();
		CellHolder.Clear();
		CellHolder.Init();
		CellHolder.plMoveAtm = true;
	}

	/// <summary>
	/// Asserting the placement here makes a refused square fail at the Put rather than later as a
	/// null cell.
	/// </summary>
	static CellManager Put(Cell type, int x, int y, bool player, AIBehaviour behaviour = null)
	{
		Assert.True(CellHolder.instantiateNewCell(x, y, type, player, behaviour));
		return CellHolder.getCell(x, y);
	}

	[Fact]
	public void AvailableCellsLieOnLinesWithinRangeAndLeaveOutTakenSquares()
	{
		Put(Example.stemCell, 5, 5, true);
		Put(Example.stemCell, 6, 5, true);
		Put(Example.stemCell, 0, 0, true);
		// A stem cell moves 2 along eight lines, so 16 squares lie around 5, 5 and the taken 6, 5
		// leaves 15. 6, 7 is on no line, range 1 gives 8 less 1, and the corner 0, 0 has three
		// lines of 2.
		CellHolder.InitAllPlayerMoves();
		GridPosition[] around = CellHolder.AvailableCells(5, 5);
		Assert.Equal(15, around.Length);
		Assert.Contains(new GridPosition(7, 5), around);
		Assert.Contains(new GridPosition(3, 3), around);
		Assert.DoesNotContain(new GridPosition(6, 5), around);
		Assert.DoesNotContain(new GridPosition(6, 7), around);
		Assert.Equal(7, CellHolder.AvailableCells(5, 5, 1).Length);
		Assert.Equal(6, CellHolder.AvailableCells(0, 0).Length);

		// a move order reserves its square against every other cell
		CellHolder.OnClick(new GridPosition(6, 5));
		// The first click selects the cell at 6, 5 and the second orders it to 6, 4, so that
		// square is refused to the cell at 5, 5 but still offered to the cell holding the order.
		CellHolder.OnClick(new GridPosition(6, 4));
		Assert.DoesNotContain(new GridPosition(6, 4), CellHolder.AvailableCells(5, 5));
		Assert.Contains(new GridPosition(6, 4), CellHolder.AvailableCells(6, 5));
	}

	[Fact]
	public void MoveCellGoesOnlyToAvailableSquares()
	{
		CellManager cell = Put(Example.stemCell, 5, 5, true);
		// 6, 7 is off the lines and 8, 5 is three squares away, so of these only 7, 7 is accepted.
		Assert.False(CellHolder.MoveCell(cell, 6, 7));
		Assert.False(CellHolder.MoveCell(cell, 8, 5));
		Assert.False(CellHolder.MoveCell(5, 5, 5, 24));
		Assert.True(CellHolder.MoveCell(cell, 7, 7));
		Assert.Same(cell, CellHolder.getCell(7, 7));
		Assert.True(CellHolder.cellFree(5, 5));
		// Same mapping as the glow in JobTests: x 7 gives (-345 + 210) * 0.1 = -13.5, and y 7
		// gives (-345 + 16 * 30) * 0.1 = 13.5.
		Assert.Equal(-13.5f, cell.transform.position.x, 3);
		Assert.Equal(13.5f, cell.transform.position.y, 3);
	}

	[Fact]
	public void FightsHitEveryEnemyAroundAndRemoveTheDead()
	{
		CellManager stem = Put(Example.stemCell, 5, 5, true);
		CellManager guard = Put(killer, 6, 6, true);
		Put(Example.bacterium, 6, 5, false, Example.behaviours[0]);
		// The bacterium, with health 2, sits beside both player cells, which deal 1 + 2 and remove
		// it. Each player cell ends 1 below its start: 3 to 2 and 4 to 3.
		CellHolder.updateEverything(false);
		Assert.Null(CellHolder.getCell(6, 5));
		Assert.Equal(2, stem.CellStats.health);
		Assert.Equal(3, guard.CellStats.health);
	}

	[Fact]
	public void CellHitAndXp()
	{
		Cell cell = ScriptableObject.CreateInstance<Cell>();
		cell.health = 3;
		cell.damage = 1;
		cell.healthPerXp = 2;
		cell.damagePerXp = 1;
		// 3 - 2 leaves 1 and hit reports the cell alive, and the next hit takes it to 0. Two xp
		// then give 0 + 2 * 2 = 4 health and 1 + 2 * 1 = 3 damage.
		Assert.True(cell.hit(2));
		Assert.False(cell.hit(1));
		Assert.False(cell.isAlive);
		cell.addXp(2);
		Assert.Equal(4, cell.health);
		Assert.Equal(3, cell.damage);
	}

	[Fact]
	public void BoardCallsPlaceCountAndSupply()
	{
		AIBehaviour grower = Example.behaviours[1];
		CellManager stem = Put(Example.stemCell, 1, 1, true);
		Put(Example.virus, 3, 3, false, grower);
		Put(Example.bacterium, 5, 5, false, Example.behaviours[0]);
		Assert.Same(stem, CellHolder.emptyCell(stem));
		Assert.True(CellHolder.cellFree(1, 1));
		Assert.True(CellHolder.putCell(2, 2, stem));
		Assert.False(CellHolder.putCell(3, 3, stem));
		Assert.Same(stem, CellHolder.getCell(2, 2));
		Assert.Equal(2, CellHolder.getPopulation(grower));
		CellHolder.oxygenExists[2, 2] = true;
		Assert.Equal(6, CellHolder.totalSupply(true));
		Assert.Equal(1, CellHolder.usedSupply(true));
		Assert.Equal(1, CellHolder.totalSupply(false, grower));
		Put(blood, 7, 7, true);
		Assert.True(CellHolder.anyStemCellsAlive());
		// Only the blood cell is left, so cells remain but no stem cell does.
		CellHolder.emptyCell(2, 2);
		Assert.True(CellHolder.anyCellsAlive());
		Assert.False(CellHolder.anyStemCellsAlive());
	}

	[Fact]
	public void NextTurnCarriesOutEvolveAndSplitOrders()
	{
		CellManager evolving = Put(Example.stemCell, 5, 5, true);
		CellManager splitting = Put(Example.stemCell, 15, 15, true);
		CellHolder.InitAllPlayerMoves();
		evolving.setNewCMove(new MoveType(Move.Evolve, 0, 0, blood));
		// The cell at 15, 15 gets no order here, yet it ends with 1 of its 2 splits and a new stem
		// cell at 14, 14.
		CellHolder.updateEverything(true);
		Assert.Equal("Blood cell", CellHolder.getCell(5, 5).CellStats.cellName);
		Assert.Equal(1, CellHolder.getCell(5, 5).CellStats.supplyCost);
		Assert.Equal(1, splitting.getSplitsRemaining());
		Assert.Same(Example.stemCell, CellHolder.getCell(14, 14).CellType);
	}

	[Fact]
	public void ComputersTurnCarriesOutTheOrdersItPlanned()
	{
		Put(Example.stemCell, 12, 12, true);
		Put(Example.virus, 0, 0, false, Example.behaviours[1]);
		Put(Example.bacterium, 12, 18, false, Example.behaviours[0]);
		// One player turn, then the computer's. The Grower virus becomes a Toxin, and the Hunter
		// bacterium steps diagonally from 12, 18 towards the stem cell.
		CellHolder.updateEverything(true);
		CellHolder.updateEverything(false);
		Assert.Equal("Toxin", CellHolder.getCell(0, 0).CellStats.cellName);
		Assert.Null(CellHolder.getCell(12, 18));
		Assert.Equal("Bacterium", CellHolder.getCell(11, 17).CellStats.cellName);
		CellHolder.emptyCell(12, 12).DestroyCell();
		CellHolder.emptyCell(0, 0).DestroyCell();
		CellHolder.updateEverything(true);
	}
}
