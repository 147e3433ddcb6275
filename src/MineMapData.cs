/*
 * Holds the board and its rules in jagged arrays indexed [y][x]: where the mines lie, each tile's
 * open or flag state, and each tile's count of neighbouring mines. CreateMap allocates an
 * all-closed board with no mines, and MineSet places the mines after the first left click, leaving
 * that tile out of the draw. LeftClick and RightClick apply moves and report what changed.
 * m_noSetIndex tracks the tiles neither opened nor flagged for GamePlayMgr's last-tile check.
 * MapReset empties the board for a new round of the same size, and Relese drops it before a new
 * size.
 */
using UnityEngine;
using System.Collections.Generic;

public class MineMapData
{
	private static MineMapData instance;
	
	private MAP_STATE[][] m_mapBlockData;
	private MAP_OPEN[][] m_mapOpenData;
	private int[][] m_mapCountData;
	/// <summary>
	/// Column and row of each mine, filled in row order by MineSet; OpenBomb reads the first
	/// MineCount entries.
	/// </summary>
	private int[] m_bombindexX;
	private int[] m_bombindexY;
	private int m_mineCount;

	private int m_mapSizeX;
	private int m_mapSizeY;
	private int m_mapMaxLenght;

	private int m_exclusionX;
	private int m_exclusionY;

	private bool m_isCreateMine;
	
	/// <summary>
	/// Maps a row index to a dictionary whose keys and values are both the column, and a row is
	/// removed once none of its tiles is left.
	/// </summary>
	private Dictionary<int,Dictionary<int,int>> m_noSetIndex;

	public MineMapData()
	{
		m_mineCount = 0;
		m_mapSizeX = 0;
		m_mapSizeY = 0;
		m_exclusionX = 0;
		m_exclusionY = 0;
		m_isCreateMine = false;
		m_noSetIndex = new Dictionary<int, Dictionary<int, int>>();
	}

	public static MineMapData Instance
	{
		get { return instance; }
	}

	public static void EnableSingleTon()
	{
		instance = new MineMapData();
	}
	
	public static void DisableSingleTon()
	{
		instance.Relese();
	}

	public MAP_STATE[][] MapData
	{
		get{ return m_mapBlockData; }
	}

	public MAP_OPEN[][] MapOpen
	{
		get{ return m_mapOpenData; }
	}

	public int[][] MineBlockCount
	{
		get{ return m_mapCountData; }
	}

	public int[] BombIndexX
	{
		get { return m_bombindexX; }
	}

	public int[] BombIndexY
	{
		get { return m_bombindexY; }
	}

	public Dictionary<int,Dictionary<int,int>> NoSetIndex
	{
		get { return m_noSetIndex; }
	}

	public bool IsCreateMine
	{
		get{ return m_isCreateMine; }
	}

	public int MapMaxLength
	{
		get{ return m_mapMaxLenght; }
	}

	public int MineCount
	{
		get{ return m_mineCount; }
	}

	public int MapSizeX
	{
		get{ return m_mapSizeX; }
	}

	public int MapSizeY
	{
		get{ return m_mapSizeY; }
	}
	
	public void Relese()
	{
		foreach (KeyValuePair<int, Dictionary<int, int>> items in m_noSetIndex)
		{
			items.Value.Clear();
		}

		m_noSetIndex.Clear();
		// On the first call m_mapSizeY is still 0, so the loop is skipped and only null is stored.
		for (int i = 0; i < m_mapSizeY; i++)
		{
			m_mapBlockData[i] = null;
			m_mapOpenData[i] = null;
			m_mapCountData[i] = null;
		}
		m_mapBlockData = null;
		m_mapOpenData = null;
		m_mapCountData = null;
		m_isCreateMine = false;
	}

	public void SetExclusionIdx(int x, int y)
	{
		m_exclusionX = x;
		m_exclusionY = y;
	}

	public void CreateMap(int xSize, int ySize, int mineCount)
	{
		m_mapSizeX = xSize;
		m_mapSizeY = ySize;
		m_mapMaxLenght = m_mapSizeX * m_mapSizeY;
		// The mine count is capped at the tile count, so 99 mines on a 9 by 9 board become 81.
		m_mineCount = mineCount <= xSize * ySize ? mineCount : xSize * ySize;
		m_bombindexX = new int[mineCount];
		m_bombindexY = new int[mineCount];

		m_mapBlockData = new MAP_STATE[m_mapSizeY][];
		m_mapCountData = new int[m_mapSizeY][];
		m_mapOpenData = new MAP_OPEN[m_mapSizeY][];
		for (int i = 0; i < m_mapSizeY; i++)
		{
			m_mapBlockData[i] = new MAP_STATE[m_mapSizeX];
			m_mapCountData[i] = new int[m_mapSizeX];
			m_mapOpenData[i] = new MAP_OPEN[m_mapSizeX];
			// Dictionary.Add throws on a key already present, so m_noSetIndex has to be empty
			// here, as Relese leaves it.
			m_noSetIndex.Add(i, new Dictionary<int, int>());
			for (int j = 0; j < m_mapSizeX; j++)
			{
				m_mapBlockData[i][j] = MAP_STATE.EMPTY;
				m_mapCountData[i][j] = 0;
				m_mapOpenData[i][j] = MAP_OPEN.CLOSE;
				m_noSetIndex[i].Add(j, j);
			}
		}
	}

	public void MapReset()
	{
		m_isCreateMine = false;

		foreach (KeyValuePair<int, Dictionary<int, int>> items in m_noSetIndex)
		{
			items.Value.Clear();
		}
		
		m_noSetIndex.Clear();
		for (int y = 0; y < m_mapSizeY; y++)
		{
			m_noSetIndex.Add(y, new Dictionary<int, int>());
			for (int x = 0; x < m_mapSizeX; x++)
			{
				m_noSetIndex[y].Add(x, x);
			}
		}

		//block set empty
		for (int y = 0; y < m_mapSizeY; y++)
		{
			for (int x = 0; x < m_mapSizeX; x++)
			{
				m_mapBlockData[y][x] = MAP_STATE.EMPTY;
				m_mapCountData[y][x] = 0;
				m_mapOpenData[y][x] = MAP_OPEN.CLOSE;
			}
		}
	}

	public void MineSet()
	{
		int max;
		int mapLenght = m_mapSizeX * m_mapSizeY;
		List<MAP_STATE> stateList = new List<MAP_STATE>();
		int mineCount = 0;
		// Builds a bag holding exactly one state per tile: 10 MINE then 71 EMPTY on a 9 by 9 board
		// with 10 mines.
		for (int i = 0; i < m_mineCount; i++)
		{
			stateList.Add(MAP_STATE.MINE);
		}
		for (int i = m_mineCount; i < mapLenght; i++)
		{
			stateList.Add(MAP_STATE.EMPTY);
		}

		//exclusion
		max = mapLenght - 1;
		m_mapBlockData[m_exclusionY][m_exclusionX] = stateList[max];
		stateList.RemoveAt(max);
		mapLenght--;
		//set
		for (int i = 0; i < m_mapSizeY; i++)
		{
			m_mapBlockData[i] = new MAP_STATE[m_mapSizeX];
			for (int j = 0; j < m_mapSizeX; j++)
			{
				if (m_exclusionX == j && m_exclusionY == i)
					continue;
				// Random.Range with ints excludes its upper bound, and each drawn entry is
				// removed, so every entry is used exactly once.
				max = Random.Range(0,mapLenght);
				m_mapBlockData[i][j] = stateList[max];
				stateList.RemoveAt(max);
				mapLenght--;
				if (m_mapBlockData[i][j] == MAP_STATE.MINE)
				{
					m_bombindexX[mineCount] = j;
					m_bombindexY[mineCount] = i;
					mineCount++;
				}
			}
		}
		stateList.Clear();
		stateList = null;

		//calc block count
		for (int y = 0; y < m_mapSizeY; y++)
		{
			for (int x = 0; x < m_mapSizeX; x++)
			{
				// Stores each tile's count, then closes it unless it holds a flag or an undefined
				// mark, so marks set before the first left click survive.
				m_mapCountData[y][x] = GetMineCount(x, y);
				//중복인경 패스
				if (m_mapOpenData[y][x] != MAP_OPEN.CHECK && m_mapOpenData[y][x] != MAP_OPEN.UNDEFINED)
					m_mapOpenData[y][x] = MAP_OPEN.CLOSE;
			}
		}
		m_isCreateMine = true;
	}

	int GetMineCount(int x,int y)
	{
		int result = 0;
		if (m_mapBlockData[y][x] == MAP_STATE.MINE)
		{
			return int.MaxValue;
		}
		
		// Checks the eight neighbours column by column, each guarded against the board edge, so a
		// corner tile such as (0,0) tests only three; a mine returns int.MaxValue above.
		int modX = x - 1;
		int modY;
		if (modX > -1)
		{
			modY = y - 1;
			if (modY > -1 && m_mapBlockData[modY][modX] == MAP_STATE.MINE)
				result++;
			modY = y;
			if (m_mapBlockData[modY][modX] == MAP_STATE.MINE)
				result++;
			modY = y + 1;
			if (modY < m_mapSizeY && m_mapBlockData[modY][modX] == MAP_STATE.MINE)
				result++;
		}
		modX = x;
		modY = y - 1;
		if (modY > -1 && m_mapBlockData[modY][modX] == MAP_STATE.MINE)
			result++;
		modY = y;
		if (m_mapBlockData[modY][modX] == MAP_STATE.MINE)
			result++;
		modY = y + 1;
		if (modY < m_mapSizeY && m_mapBlockData[modY][modX] == MAP_STATE.MINE)
			result++;
		modX = x + 1;
		if (modX < m_mapSizeX)
		{
			modY = y - 1;
			if (modY > -1 && m_mapBlockData[modY][modX] == MAP_STATE.MINE)
				result++;
			modY = y;
			if (m_mapBlockData[modY][modX] == MAP_STATE.MINE)
				result++;
			modY = y + 1;
			if (modY < m_mapSizeY && m_mapBlockData[modY][modX] == MAP_STATE.MINE)
				result++;
		}
		return result;
	}

	public bool LeftClick(int x, int y, out List<Vector2> openList)
	{
		bool isBoom = false;
		openList = new List<Vector2>();
		// Only a closed mine explodes and is marked OPEN; a mine with a flag or an undefined mark
		// returns false with nothing opened.
		if(m_mapBlockData[y][x] == MAP_STATE.MINE)
		{
			if (m_mapOpenData[y][x] == MAP_OPEN.CLOSE)
			{
				isBoom = true;
				m_mapOpenData[y][x] = MAP_OPEN.OPEN;
			}
		}
		else if(m_mapBlockData[y][x] == MAP_STATE.EMPTY)
		{
			OpenBlock(x, y, ref openList);
		}
		return isBoom;
	}

	//right click check flag
	public bool RightClick(int x, int y)
	{
		bool isCheck = false;
		// Cycles CLOSE to CHECK to UNDEFINED to CLOSE and returns true when the state changed; an
		// OPEN tile is left alone and returns false.
		switch (m_mapOpenData[y][x])
		{
		case MAP_OPEN.CLOSE:
			// A flagged tile is no longer unresolved, so it leaves the index, and its row goes too
			// once empty.
			m_mapOpenData[y][x] = MAP_OPEN.CHECK;
            //reset index
            m_noSetIndex[y].Remove(x);
            if (m_noSetIndex[y].Count == 0)
            {
                m_noSetIndex.Remove(y);
            }
			isCheck = true;
			break;
		case MAP_OPEN.CHECK:
			// Removing the flag makes the tile unresolved again, so its row is recreated if needed
			// before the tile is added back.
			m_mapOpenData[y][x] = MAP_OPEN.UNDEFINED;
			//add index
			if (!m_noSetIndex.ContainsKey(y))
			{
				m_noSetIndex.Add(y,new Dictionary<int, int>());
			}
			m_noSetIndex[y].Add(x,x);
			isCheck = true;
			break;
		case MAP_OPEN.UNDEFINED:
			m_mapOpenData[y][x] = MAP_OPEN.CLOSE;
			isCheck = true;
			break;
		}
		return isCheck;
	}


	void OpenBlock(int x, int y, ref List<Vector2> openList)
	{
		// Only closed tiles are opened, which ends the recursion at tiles already opened and keeps
		// flags and undefined marks shut.
		if (m_mapOpenData[y][x] == MAP_OPEN.CLOSE)
		{
			m_mapOpenData[y][x] = MAP_OPEN.OPEN;
			openList.Add(new Vector2(x,y));
			//success index
			m_noSetIndex[y].Remove(x);
			if (m_noSetIndex[y].Count == 0)
			{
				m_noSetIndex.Remove(y);
			}
			//open Block
			if (m_mapCountData[y][x] != 0)
				return;
			//8 moving check block
			int modX = x - 1;
			// Spreading continues only from a tile with no neighbouring mines, and only into
			// neighbours that are not mines, so the fill stops at its numbered edge.
			int modY = y;
			if (modX > -1 && m_mapBlockData[modY][modX] == MAP_STATE.EMPTY)
				OpenBlock(modX, modY, ref openList);
			modX = x - 1;
			modY = y - 1;
			if (modX > -1 && modY > -1 && m_mapBlockData[modY][modX] == MAP_STATE.EMPTY)
				OpenBlock(modX, modY, ref openList);
			modX = x - 1;
			modY = y + 1;
			if (modX > -1 && modY < m_mapSizeY && m_mapBlockData[modY][modX] == MAP_STATE.EMPTY)
				OpenBlock(modX, modY, ref openList);
			modX = x + 1;
			modY = y;
			if (modX < m_mapSizeX && m_mapBlockData[modY][modX] == MAP_STATE.EMPTY)
				OpenBlock(modX, modY, ref openList);
			modX = x + 1;
			modY = y - 1;
			if (modX < m_mapSizeX && modY > -1 && m_mapBlockData[modY][modX] == MAP_STATE.EMPTY)
				OpenBlock(modX, modY, ref openList);
			modX = x + 1;
			modY = y + 1;
			if (modX < m_mapSizeX && modY < m_mapSizeY && m_mapBlockData[modY][modX] == MAP_STATE.EMPTY)
				OpenBlock(modX, modY, ref openList);
			modX = x;
			modY = y + 1;
			if (modY < m_mapSizeY && m_mapBlockData[modY][modX] == MAP_STATE.EMPTY)
				OpenBlock(modX, modY, ref openList);
			modX = x;
			modY = y - 1;
			if (modY > -1 && m_mapBlockData[modY][modX] == MAP_STATE.EMPTY)
				OpenBlock(modX, modY, ref openList);
		}
	}
}
