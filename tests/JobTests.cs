/*
 * Plays the whole program through Example.Run, with the commands a user would type, and checks the
 * scene, the GUI text in PlayerLoop.drawn and the live objects. The helpers turn grid squares into
 * the screen pixels a click needs, and they add player cells straight onto the board. The GUI
 * shows those cells only after a frame has run. Every test starts from a fresh Setup and an empty
 * board.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The jobs of ../shared/JOBS.md, driven through the example's scenes and commands
public class JobTests
{
	public JobTests()
	{
		Example.Setup();
		CellHolder.Clear();
		CellHolder.plMoveAtm = true;
	}

	static void NewGame()
	{
		// 130 frames carry the splash past its switch, which falls between 2.4 and 2.6 seconds,
		// into the game scene.
		Example.Run("wait 2.6");
		Example.Run("press New game");
	}

	static void Click(int x, int y)
	{
		// Squares are 30 pixels. y counts down from the top because the mouse origin is bottom
		// left, so square 0, 0 is clicked at 295 705 and 23, 23 at 985 15.
		Example.Run("click " + (295 + 30 * x) + " " + (705 - 30 * y));
	}

	static IEnumerable<GridPosition> Squares()
	{
		for(int y = 0; y < CellHolder.gridSize; y++)
			for(int x = 0; x < CellHolder.gridSize; x++) yield return new GridPosition(x, y);
	}

	static List<CellManager> Cells(bool player)
	{
		return Squares().Where(p => !CellHolder.cellFree(p.x, p.y) && CellHolder.getCell(p.x, p.y).PlayerCell == player).Select(p => CellHolder.getCell(p.x, p.y)).ToList();
	}

	static GridPosition FreeSquare()
	{
		// oxygenExists is indexed by row first.
		return Squares().First(p => CellHolder.cellFree(p.x, p.y) && !CellHolder.oxygenExists[p.y, p.x]);
	}

	static void AddPlayerCells(Cell type, int count)
	{
		for(int i = 0; i < count; i++){
			GridPosition free = FreeSquare();
			// Placed without a frame; tests run "wait 0.02", one frame, before they read the GUI.
			CellHolder.instantiateNewCell(free.x, free.y, type, true);
		}
	}

	static GameObject Live(string name)
	{
		return PlayerLoop.live.FirstOrDefault(go => go.name == name);
	}

	static string Sprite(string name)
	{
		return Live(name).GetComponent<SpriteRenderer>().sprite.name;
	}

	[Fact]
	public void SplashFadesInThenLoadsGame()
	{
		Example.Run("wait 1");
		// After 50 frames the red channel has faded in to about 0.49.
		Assert.Equal(0.49f, Live("splash").GetComponent<SpriteRenderer>().color.r, 2);
		Example.Run("wait 1.4");
		Assert.Equal("splash", PlayerLoop.scene);
		Example.Run("wait 0.2");
		Assert.Equal("game", PlayerLoop.scene);
	}

	[Fact]
	public void BackgroundStaysThroughLoadLevel()
	{
		Example.Run("wait 2.6");
		Assert.Null(Live("splash"));
		Assert.NotNull(Live("Background"));
	}

	[Fact]
	public void NewGamePlacesBothSidesMonstersAndOxygen()
	{
		NewGame();
		// Counts viruses in the four corner squares.
		int corners = new[] { 0, 23 }.Sum(x => new[] { 0, 23 }.Count(y => CellHolder.getCell(x, y)?.CellType == Example.virus));
		Assert.Equal(5, Cells(true).Count);
		Assert.All(Cells(true), cell => { Assert.InRange(cell.X, 5, 16); Assert.InRange(cell.Y, 5, 16); });
		Assert.InRange(corners, 2, 4);
		Assert.InRange(Cells(false).Count(cell => cell.CellType == Example.bacterium), 4, 9);
		Assert.InRange(CellHolder.oxygens.Count, 2, 3);
		Assert.Equal(CellHolder.oxygens.Count, CellHolder.oxygens.Select(o => o.transform.position).Distinct().Count());
		Assert.Contains("Player\r\nplaying", PlayerLoop.drawn);
		Example.Run("type 30");
		Example.Run("press New game");
		Assert.Equal(77, Cells(true).Count);
		Assert.InRange(Cells(false).Count(cell => cell.CellType == Example.virus), 158, 160); // 2, 3 or 4 colonies of 157 / colonies + 1
	}

	[Fact]
	public void LevelOutOfRangeShowsTheErrorForTwoSeconds()
	{
		Example.Run("wait 2.6");
		Example.Run("type 101");
		Example.Run("press New game");
		// Level 101 leaves the board uninitialised, and the error is gone after 2.1 more seconds.
		Assert.False(CellHolder.inited);
		Assert.Contains("You must choose level between 1 and 100.", PlayerLoop.drawn);
		Example.Run("wait 2.1");
		Assert.DoesNotContain("You must choose level between 1 and 100.", PlayerLoop.drawn);
	}

	[Fact]
	public void QuitEndsTheProgram()
	{
		StringWriter output = new StringWriter();
		// "click 5" has no Y and prints the usage line. "press Quit" ends the loop, so "wait 1" is
		// never read and only three screens are printed.
		Console.SetIn(new StringReader("wait 2.6\nclick 5\npress Quit\nwait 1\n"));
		Console.SetOut(output);
		Example.Main();
		Assert.Equal(3, Regex.Matches(output.ToString(), "== scene").Count);
		Assert.Contains("commands: click X Y", output.ToString());
	}

	[Fact]
	public void ClickSelectsAndDeselectsCells()
	{
		NewGame();
		CellManager cell = Cells(true)[0], other = Cells(true)[1];
		Click(cell.X, cell.Y);
		Assert.Contains("Health: 3", PlayerLoop.drawn);
		Assert.Contains("Splits remaining: 2", PlayerLoop.drawn);
		Assert.Contains("Cell Order:", PlayerLoop.drawn);
		GameObject[] glows = PlayerLoop.live.Where(go => go.name == "glow").ToArray();
		// One glow per available square plus one more, and the first of them is red.
		Assert.Equal(CellHolder.AvailableCells(cell.X, cell.Y).Length + 1, glows.Length);
		Assert.Equal(Color.red, glows[0].GetComponent<SpriteRenderer>().color);
		Click(other.X, other.Y);
		Assert.True(other.Selected);
		Assert.False(cell.Selected);
		Click(other.X, other.Y);
		Assert.False(other.Selected);
		Assert.DoesNotContain("Cell Order:", PlayerLoop.drawn);
		Assert.Null(Live("glow"));
	}

	[Fact]
	public void MoveOrderIsCarriedOutByNextTurn()
	{
		NewGame();
		CellManager cell = Cells(true)[0];
		Click(cell.X, cell.Y);
		GridPosition to = CellHolder.AvailableCells(cell.X, cell.Y)[0];
		Click(to.x, to.y);
		Assert.Contains("Move To " + to.x + ", " + to.y, PlayerLoop.drawn);
		// The glow on the ordered square uses the same 30-unit grid with y flipped, scaled by 0.1.
		Assert.Contains(PlayerLoop.live, go => go.name == "glow" && go.transform.position.x == (-345 + to.x * 30) * 0.1f
			&& go.transform.position.y == (-345 + (23 - to.y) * 30) * 0.1f && go.GetComponent<SpriteRenderer>().color.Equals(Color.red));
		Example.Run("press Next Turn");
		Assert.Same(cell, CellHolder.getCell(to.x, to.y));
		Assert.Contains("Computer\r\nplaying", PlayerLoop.drawn);
		// The first press ends the player's turn and the second ends the computer's.
		Example.Run("press Next Turn");
		Assert.Contains("Player\r\nplaying", PlayerLoop.drawn);
	}

	[Fact]
	public void EvolveButtonsFollowFreeSupply()
	{
		NewGame();
		CellManager cell = Cells(true)[0];
		Click(cell.X, cell.Y);
		// Five stem cells use the supply to the full, so only the free blood cell can be chosen. A
		// blood cell adds 4, enough for the killer's 3. Ordering the killer reserves that supply
		// and disables its button again, and switching the order to a split frees it.
		Assert.Contains("[Evolve To Blood cell (supply: 0)]", PlayerLoop.drawn);
		Assert.Contains("[Evolve To Killer cell (supply: 3)] (disabled)", PlayerLoop.drawn);
		AddPlayerCells(Example.stemCell.connectedCells[0], 1);
		Example.Run("wait 0.02");
		Assert.Contains("[Evolve To Killer cell (supply: 3)]", PlayerLoop.drawn);
		Example.Run("press Evolve To Killer cell (supply: 3)");
		Assert.Contains("Evolve To Killer cell", PlayerLoop.drawn);
		Assert.Contains("[Evolve To Killer cell (supply: 3)] (disabled)", PlayerLoop.drawn);
		Example.Run("press Split Cell");
		Assert.Contains("Split", PlayerLoop.drawn);
		Assert.Contains("[Evolve To Killer cell (supply: 3)]", PlayerLoop.drawn);
	}

	[Fact]
	public void SupplyLabelAndOrganFrame()
	{
		NewGame();
		int used = Cells(true).Count;
		// Five stem cells each cost 1 and add 1, so the label reads 5/5.
		Assert.Contains("Supply: " + used + "/" + used, PlayerLoop.drawn);
		Assert.Equal("organ 0", Sprite("Organ"));
		AddPlayerCells(Example.stemCell.connectedCells[1], 5);
		Example.Run("wait 0.02");
		// Five killers cost 15 more: 5 + 15 = 20, which shows frame 2.
		Assert.Equal("organ " + (used + 15) / 10, Sprite("Organ"));
	}

	[Fact]
	public void FullOrganWinsOnTheComputersTurnAndAClickPlaysAgain()
	{
		NewGame();
		// Sixteen killers fill the organ, but the victory waits for the computer's turn.
		AddPlayerCells(Example.stemCell.connectedCells[1], 16);
		Example.Run("wait 0.02");
		Assert.Equal("game", PlayerLoop.scene);
		Example.Run("press Next Turn");
		Assert.Equal("victory", PlayerLoop.scene);
		Example.Run("click 640 360");
		Assert.Equal("game", PlayerLoop.scene);
	}

	[Fact]
	public void NoStemCellLeftLoses()
	{
		NewGame();
		foreach(CellManager cell in Cells(true)) CellHolder.emptyCell(cell).DestroyCell();
		// One blood cell keeps cells alive without any stem cell, and that loses on the next turn.
		AddPlayerCells(Example.stemCell.connectedCells[0], 1);
		Example.Run("press Next Turn");
		Assert.Equal("lose", PlayerLoop.scene);
	}

	[Fact]
	public void ClickOnOxygenShowsItsAnimation()
	{
		NewGame();
		// The click lands on an oxygen square that holds no cell.
		GridPosition oxygen = Squares().First(p => CellHolder.oxygenExists[p.y, p.x] && CellHolder.cellFree(p.x, p.y));
		Click(oxygen.x, oxygen.y);
		Assert.NotNull(Live("oxygen anim"));
		GridPosition free = FreeSquare();
		Click(free.x, free.y);
		Assert.Null(Live("oxygen anim"));
	}

	[Fact]
	public void GlowPulsesInScale()
	{
		GameObject glow = (GameObject)UnityEngine.Object.Instantiate(Example.stemCell.glowObject);
		Example.Run("wait 0.1");
		float first = glow.transform.localScale.x;
		Example.Run("wait 0.3");
		Assert.NotEqual(first, glow.transform.localScale.x);
		// The scale changes between 0.1 and 0.4 seconds and stays between 0.8 and 1.
		Assert.InRange(glow.transform.localScale.x, 0.8f, 1f);
	}

	[Theory]
	[InlineData(Animm.AnimType.LOOP, "01201")]
	[InlineData(Animm.AnimType.LOOP_CLAMP, "01222")]
	[InlineData(Animm.AnimType.PINGPONG, "01210")]
	[InlineData(Animm.AnimType.NO, "00000")]
	public void AnimationGroupShowsFramesInItsStyle(Animm.AnimType style, string expected)
	{
		GameObject template = Example.Animated("anim", new Vector3(), style, "0", "1", "2");
		// With one step per frame, every waited frame moves the animation on: LOOP wraps to 0,
		// LOOP_CLAMP stays on 2, PINGPONG turns back and NO never moves.
		template.GetComponent<AnimationGroup>().animacije[0].frameLengthSecs = PlayerLoop.step;
		// The template never entered a scene, so the test reads the copy returned by Instantiate.
		GameObject anim = (GameObject)UnityEngine.Object.Instantiate(template);
		string shown = "";
		for(int i = 0; i < expected.Length; i++){
			Example.Run("wait 0.02");
			shown += anim.GetComponent<SpriteRenderer>().sprite.name;
		}
		Assert.Equal(expected, shown);
	}

	[Fact]
	public void NewGameDropsTheOldSelection()
	{
		NewGame();
		CellManager monster = Cells(false).First(cell => cell.CellType == Example.bacterium);
		Click(monster.X, monster.Y);
		// A bacterium selected before the new game must not stop a player cell from being selected
		// afterwards.
		Example.Run("press New game");
		CellManager cell = Cells(true)[0];
		Click(cell.X, cell.Y);
		Assert.True(cell.Selected);
	}
}
