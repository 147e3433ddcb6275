/*
 * Drives MineMapData without a scene: CreateMap, SetExclusionIdx and MineSet, called in that
 * order, build a board. The tests then check mine placement and neighbour counts, flood opening
 * around flags, and the NoSetIndex rows that right clicks and MapReset maintain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The board rules that the jobs rest on, on MineMapData directly.
/// </summary>
public class MineMapDataTests
{
	private static MineMapData Board(int width, int height, int mines, int excludedX, int excludedY)
	{
		MineMapData map = new MineMapData();
		map.CreateMap(width, height, mines);
		map.SetExclusionIdx(excludedX, excludedY);
		map.MineSet();
		return map;
	}

	/// <summary>
	/// Row by row, y outer and x inner, the same order the flood test compares against.
	/// </summary>
	private static IEnumerable<(int x, int y)> Tiles(MineMapData map)
	{
		return Enumerable.Range(0, map.MapSizeY).SelectMany(y => Enumerable.Range(0, map.MapSizeX).Select(x => (x, y)));
	}

	private static bool IsMine(MineMapData map, (int x, int y) tile)
	{
		return map.MapData[tile.y][tile.x] == MAP_STATE.MINE;
	}

	[Fact]
	public void MineSetPlacesTheMinesAwayFromTheExcludedTileAndCountsThem()
	{
		// All but one tile are mines, so every tile but the excluded one must be a mine.
		MineMapData full = Board(3, 3, 8, 2, 1);
		Assert.Equal(Tiles(full).Where(tile => tile != (2, 1)), Tiles(full).Where(tile => IsMine(full, tile)));
		// (2,1) on 3 by 3 has five neighbours, all of them mines, so its count is 5.
		Assert.Equal(5, full.MineBlockCount[1][2]);

		for (int round = 0; round < 20; round++)
		{
			// The excluded tile walks along the top row over the rounds.
			MineMapData map = Board(9, 9, 10, round % 9, 8);
			List<(int x, int y)> mines = Tiles(map).Where(tile => IsMine(map, tile)).ToList();
			Assert.Equal(10, mines.Count);
			Assert.DoesNotContain((round % 9, 8), mines);
			Assert.Equal(mines.OrderBy(tile => tile),
				Enumerable.Range(0, 10).Select(i => (map.BombIndexX[i], map.BombIndexY[i])).OrderBy(tile => tile));
			foreach ((int x, int y) tile in Tiles(map))
			{
				int count = JobTests.Neighbours(tile, 9, 9).Count(near => IsMine(map, near));
				// A mine tile is expected to hold int.MaxValue rather than a count.
				Assert.Equal(IsMine(map, tile) ? int.MaxValue : count, map.MineBlockCount[tile.y][tile.x]);
			}
		}
	}

	[Fact]
	public void FloodFillStopsAtNumbersAndSkipsFlaggedTiles()
	{
		MineMapData map = Board(9, 9, 10, 0, 0);
		(int x, int y) zero = Tiles(map).First(tile => map.MineBlockCount[tile.y][tile.x] == 0);
		(int x, int y) flagged = JobTests.Neighbours(zero, 9, 9).First();
		// One right click on a closed tile flags it, so the flood must pass around it.
		map.RightClick(flagged.x, flagged.y);

		List<Vector2> openList;
		Assert.False(map.LeftClick(zero.x, zero.y, out openList));
		Assert.Equal(MAP_OPEN.CHECK, map.MapOpen[flagged.y][flagged.x]);
		List<(int x, int y)> opened = Tiles(map).Where(tile => map.MapOpen[tile.y][tile.x] == MAP_OPEN.OPEN).ToList();
		// openList order is not fixed, so it is sorted into the Tiles order before comparing.
		Assert.Equal(opened, openList.Select(tile => ((int)tile.x, (int)tile.y)).OrderBy(tile => tile.Item2).ThenBy(tile => tile.Item1));
		// A tile opens when it is clicked, or when it is not flagged and touches an opened zero.
		foreach ((int x, int y) tile in Tiles(map))
		{
			bool byZero = tile != flagged && JobTests.Neighbours(tile, 9, 9)
				.Any(near => opened.Contains(near) && map.MineBlockCount[near.y][near.x] == 0);
			Assert.Equal(tile == zero || byZero, opened.Contains(tile));
		}
	}

	[Fact]
	public void NoSetIndexFollowsTheFlagCycleAndMapReset()
	{
		MineMapData map = Board(3, 2, 1, 0, 0);
		// Flag, question mark, closed: only a flag removes column 1 from row 0.
		foreach (bool left in new[] { false, true, true })
		{
			Assert.True(map.RightClick(1, 0));
			Assert.Equal(left, map.NoSetIndex[0].ContainsKey(1));
		}
		// Flagging all three tiles of row 0 removes the row's key as well.
		map.RightClick(0, 0);
		map.RightClick(1, 0);
		map.RightClick(2, 0);
		Assert.False(map.NoSetIndex.ContainsKey(0));

		// MapReset is expected to clear the mines, close every tile and restore every row and
		// column in NoSetIndex.
		map.MapReset();
		Assert.False(map.IsCreateMine);
		Assert.All(Tiles(map), tile => Assert.Equal(MAP_OPEN.CLOSE, map.MapOpen[tile.y][tile.x]));
		Assert.Equal(new[] { 0, 1 }, map.NoSetIndex.Keys);
		Assert.All(map.NoSetIndex.Values, row => Assert.Equal(new[] { 0, 1, 2 }, row.Keys));
	}
}
