/*
 * Plays whole rounds through a new GameScene in each test and checks the labels and tile
 * characters against the shared MineMapData.Instance. Tests run one at a time because the board
 * instance, Input, Time and the engine's scene list are static. Helpers turn tile tuples into
 * clicks, read a tile's character and list the closed tiles. Every scene is disposed by using, so
 * its behaviours get OnDestroy before the next test builds its own.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, played through the example's scene by touches, clicks and frames. Mines fall at random,
/// so each test reads where they fell from MineMapData.Instance.
/// </summary>
public class JobTests
{
	private static MineMapData Map
	{
		get { return MineMapData.Instance; }
	}

	/// <summary>
	/// Touches a size button first and start second, the order a test needs before its clicks
	/// count.
	/// </summary>
	private static GameScene Play(string board)
	{
		GameScene scene = new GameScene();
		scene.Touch(board);
		scene.Touch("start");
		return scene;
	}

	/// <summary>
	/// Yields up to eight tiles around tile that lie inside the board; at (0,0) on 9 by 9 it yields
	/// (0,1), (1,0) and (1,1).
	/// </summary>
	internal static IEnumerable<(int x, int y)> Neighbours((int x, int y) tile, int width, int height)
	{
		for (int x = tile.x - 1; x <= tile.x + 1; x++)
		{
			for (int y = tile.y - 1; y <= tile.y + 1; y++)
			{
				if (x >= 0 && y >= 0 && x < width && y < height && (x, y) != tile)
				{
					yield return (x, y);
				}
			}
		}
	}

	/// <summary>
	/// Pairs the i-th BombIndexX with the i-th BombIndexY for each of MineCount mines.
	/// </summary>
	private static List<(int x, int y)> Mines()
	{
		return Enumerable.Range(0, Map.MineCount).Select(i => (Map.BombIndexX[i], Map.BombIndexY[i])).ToList();
	}

	private static string At(GameScene scene, (int x, int y) tile)
	{
		return GameScene.View(scene.Tiles()[tile]);
	}

	/// <summary>
	/// Only "#" counts, so flagged ("F") and questioned ("?") tiles are left out.
	/// </summary>
	private static List<(int x, int y)> Closed(GameScene scene)
	{
		return scene.Tiles().Keys.Where(tile => At(scene, tile) == "#").ToList();
	}

	/// <summary>
	/// A click off the board fails the test instead of passing unnoticed.
	/// </summary>
	private static void Click(GameScene scene, int mouseButton, (int x, int y) tile)
	{
		Assert.True(scene.Click(mouseButton, tile.x, tile.y));
	}

	[Fact]
	public void BoardButtonsChooseTheSizeAndReplaceTheBoard()
	{
		using GameScene scene = new GameScene();
		// Easy comes last again to check that a smaller board fully replaces a larger one.
		foreach ((string button, int width, int height, int mines) in new[]
			{ ("easy", 9, 9, 10), ("normal", 16, 16, 40), ("hard", 30, 19, 99), ("easy", 9, 9, 10) })
		{
			List<Transform> old = scene.Tiles().Values.ToList();
			scene.Touch(button);
			Dictionary<(int, int), Transform> tiles = scene.Tiles();
			Assert.Equal(width * height, tiles.Count);
			Assert.Contains((width - 1, height - 1), tiles.Keys);
			Assert.All(tiles.Values, tile => Assert.Equal("#", GameScene.View(tile)));
			Assert.Equal(mines.ToString(), scene.FlagsLeft.text);
			// No tile from the previous board may remain a child of Board.
			Assert.Empty(old.Intersect(scene.Board.Cast<Transform>()));
		}
	}

	[Fact]
	public void OpeningAfterStartPlacesTheMinesAndFloodsZeros()
	{
		using GameScene scene = new GameScene();
		scene.Touch("easy");
		// Before start a click places no mines and opens nothing, so all 81 (9 by 9) tiles stay
		// closed.
		Click(scene, 0, (4, 4));
		Assert.False(Map.IsCreateMine);
		Assert.Equal(81, Closed(scene).Count);

		scene.Touch("start");
		Click(scene, 0, (4, 4));
		// MapData is indexed [y][x]; the first opened tile is expected never to be a mine.
		Assert.Equal(MAP_STATE.EMPTY, Map.MapData[4][4]);
		Assert.Equal(10, Map.MapData.Sum(row => row.Count(state => state == MAP_STATE.MINE)));
		Assert.NotEqual("#", At(scene, (4, 4)));
		// Each opened tile must show its count, "." for zero, and every neighbour of an opened
		// zero must be open too.
		foreach ((int x, int y) tile in scene.Tiles().Keys.Except(Closed(scene)))
		{
			int count = Map.MineBlockCount[tile.y][tile.x];
			Assert.Equal(count == 0 ? "." : count.ToString(), At(scene, tile));
			if (count == 0)
			{
				Assert.All(Neighbours(tile, 9, 9), near => Assert.NotEqual("#", At(scene, near)));
			}
		}
	}

	[Fact]
	public void SteppingOnAMineShowsEveryMineAndFails()
	{
		using GameScene scene = Play("easy");
		Click(scene, 0, (4, 4));
		List<(int x, int y)> mines = Mines();
		// The flag on mines[1] is expected to survive the failure, while every other mine shows
		// "*".
		Click(scene, 1, mines[1]);
		Click(scene, 0, mines[0]);
		Assert.Equal("Fail", scene.Result.text);
		Assert.Equal("F", At(scene, mines[1]));
		Assert.All(mines.Where(mine => mine != mines[1]), mine => Assert.Equal("*", At(scene, mine)));

		// Once the round is lost, clicks of either button on every tile must leave the screen
		// unchanged.
		string screen = scene.Screen();
		foreach ((int x, int y) tile in scene.Tiles().Keys)
		{
			Click(scene, 0, tile);
			Click(scene, 1, tile);
		}
		Assert.Equal(screen, scene.Screen());
	}

	[Fact]
	public void RightClicksCycleFlagQuestionMarkAndClosed()
	{
		using GameScene scene = Play("easy");
		Click(scene, 0, (4, 4));
		(int x, int y) tile = Closed(scene)[0];
		// The cycle goes flag, question mark, closed; only the flag takes one from the ten.
		foreach ((string view, string flagsLeft) in new[] { ("F", "9"), ("?", "10"), ("#", "10") })
		{
			Click(scene, 1, tile);
			Assert.Equal(view, At(scene, tile));
			Assert.Equal(flagsLeft, scene.FlagsLeft.text);
		}
		// A right click on an opened tile changes neither its character nor the count.
		string opened = At(scene, (4, 4));
		Click(scene, 1, (4, 4));
		Assert.Equal(opened, At(scene, (4, 4)));
		Assert.Equal("10", scene.FlagsLeft.text);
	}

	private static void AssertWon(GameScene scene)
	{
		Assert.Equal("Sucess", scene.Result.text);
		Assert.Equal("0", scene.FlagsLeft.text);
		Assert.All(Mines(), mine => Assert.Equal("F", At(scene, mine)));
		Assert.Empty(Closed(scene));
	}

	/// <summary>
	/// The tiles that opening a zero at the given tile floods: its area of zeros and the numbers around it.
	/// </summary>
	private static HashSet<(int x, int y)> Flood((int x, int y) zero)
	{
		// Grows the area from a stack; every neighbour joins it once, but only zeros are pushed to
		// spread further, so numbered tiles form its border.
		HashSet<(int x, int y)> area = new HashSet<(int x, int y)> { zero };
		Stack<(int x, int y)> zeros = new Stack<(int x, int y)>(area);
		while (zeros.Count > 0)
		{
			foreach ((int x, int y) near in Neighbours(zeros.Pop(), Map.MapSizeX, Map.MapSizeY))
			{
				if (area.Add(near) && Map.MineBlockCount[near.y][near.x] == 0)
				{
					zeros.Push(near);
				}
			}
		}
		return area;
	}

	[Fact]
	public void OpeningEverySafeTileAndFlaggingTheMinesWins()
	{
		using GameScene scene = Play("easy");
		// A board chosen in the middle of a round counts from nothing.
		Click(scene, 0, (0, 0));
		scene.Touch("easy");
		scene.Touch("start");
		Click(scene, 0, (8, 8));
		List<(int x, int y)> mines = Mines();
		// Flagging every closed tile, mine or not, wins nothing; the flags on safe tiles are then taken back.
		List<(int x, int y)> flagged = Closed(scene).Where(tile => tile != mines[9]).Append(mines[9]).ToList();
		// The tenth flag, which empties the count, goes on mines[9] while flags also sit on safe
		// tiles.
		foreach ((int x, int y) tile in flagged)
		{
			Click(scene, 1, tile);
			Assert.NotEqual("Sucess", scene.Result.text);
		}
		// Two more right clicks send each of these flags, mines[9] included, through "?" back to
		// closed.
		flagged.Except(mines.Take(9)).ToList().ForEach(tile => { Click(scene, 1, tile); Click(scene, 1, tile); });
		// Start in the middle of a round goes on with it.
		scene.Touch("start");
		// Opening every safe tile wins with mines[9] unflagged; AssertWon still expects it to show
		// "F".
		Closed(scene).Except(mines).ToList().ForEach(tile => Click(scene, 0, tile));
		AssertWon(scene);

		// The winning click floods an area while tile 0,0 holds a flagged mine.
		(int x, int y) zero;
		// Repeats rounds until (0,0) is a mine and a closed zero would flood more than one closed
		// tile, losing each unsuitable round by stepping on a mine.
		while (true)
		{
			scene.Touch("start");
			Click(scene, 0, (8, 8));
			List<(int x, int y)> closed = Closed(scene);
			zero = closed.Where(tile => Map.MineBlockCount[tile.y][tile.x] == 0
				&& Flood(tile).Count(closed.Contains) > 1).DefaultIfEmpty((-1, -1)).First();
			if (Map.MapData[0][0] == MAP_STATE.MINE && zero != (-1, -1))
			{
				break;
			}
			Click(scene, 0, Mines()[0]);
		}
		Mines().ForEach(mine => Click(scene, 1, mine));
		// Opens every closed tile outside the flood first, so only the final click on zero can
		// win.
		Closed(scene).Except(Flood(zero)).ToList().ForEach(tile => Click(scene, 0, tile));
		Assert.NotEqual("Sucess", scene.Result.text);
		Click(scene, 0, zero);
		AssertWon(scene);
	}

	[Fact]
	public void TimerCountsWhilePlayingOnly()
	{
		using GameScene scene = Play("easy");
		// Twelve frames of 0.25 s show "3".
		scene.Wait(3.0f);
		Assert.Equal("3", scene.Seconds.text);
		Click(scene, 0, (4, 4));
		Click(scene, 0, Mines()[0]);
		scene.Wait(2.0f);
		Assert.Equal("3", scene.Seconds.text);
		scene.Touch("easy");
		Assert.Equal("0", scene.Seconds.text);
	}

	[Fact]
	public void StartAfterTheRoundEndedResetsTheBoard()
	{
		using GameScene scene = Play("easy");
		Click(scene, 0, (4, 4));
		(int x, int y) mine = Mines()[0];
		// Leaves a flag, elapsed time and a lost result for start to clear.
		Click(scene, 1, Closed(scene).First(tile => tile != mine));
		scene.Wait(2.0f);
		Click(scene, 0, mine);

		scene.Touch("start");
		Assert.Equal(81, Closed(scene).Count);
		Assert.Equal("10", scene.FlagsLeft.text);
		Assert.Equal("0", scene.Seconds.text);
		Assert.Equal(string.Empty, scene.Result.text);
		Assert.False(Map.IsCreateMine);
		Click(scene, 0, mine);
		Assert.NotEqual("#", At(scene, mine));
		// After the restart, ten distinct mine tiles are expected, placed anew around the first
		// click.
		Assert.Equal(10, Mines().Distinct().Count(tile => Map.MapData[tile.y][tile.x] == MAP_STATE.MINE));
	}
}
