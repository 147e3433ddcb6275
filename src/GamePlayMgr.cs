/*
 * Runs a game of mine sweeping: it builds a board for a difficulty, starts, stops and restarts
 * play, and applies each move to the view. MineMapData holds the board state and rules,
 * MapObjectViewer shows each tile's material, and GamePlayState keeps the play state, flags left
 * and timer. A win is judged by comparing opened plus flagged tiles in m_blockOpenCount with the
 * board size, and opening any mine loses.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayMgr : MonoBehaviour
{
	public enum GAME_DEGREE
	{
		BEGINNER,
		COMPETENT,
		PROFESSIONAL,
		COUNT,
	}

	private static GamePlayMgr instance;
	/// <summary>
	/// Set once a board exists; until InitMap has run, PlayStart does nothing.
	/// </summary>
	private bool m_isCreateMap;

	[SerializeField]
	private MapObjectViewer m_objectViewer;

	[SerializeField]
	private GamePlayState m_gamePlayState;
	/// <summary>
	/// OpenNomal and placing a flag add one; removing a flag takes one off.
	/// </summary>
	private int m_blockOpenCount;

    void Awake()
    {
        instance = this;
        m_isCreateMap = false;
        MineMapData.EnableSingleTon();
    }

    void OnDestroy()
    {
        MineMapData.DisableSingleTon();
        instance = null;
    }

    public static GamePlayMgr Instance
    {
        get { return instance; }
    }

	public GamePlayState.GAME_STATE PlayState
	{
		get{ return m_gamePlayState.State; }
	}

	public void PlayStop()
	{
		m_gamePlayState.StopState();
	}

	public void PlayStart()
	{
		if(m_isCreateMap)
		{
			//play end state
			if(m_gamePlayState.State == GamePlayState.GAME_STATE.END)
			{
				// A finished game reuses the same board size: tiles are closed again, and MapReset
				// clears the mines so the next left click places new ones.
				m_objectViewer.ResetState();
				MineMapData.Instance.MapReset();
				// Opened and flagged tiles count toward MapMaxLength, so this counter restarts with
				// every new or reset board.
				m_blockOpenCount = 0;
                m_gamePlayState.InitFlagCount(MineMapData.Instance.MineCount);
				m_gamePlayState.StopState();
				m_gamePlayState.PlayState();
			}
			//pose
			m_gamePlayState.PlayState();
            UIGameState.Instance.UnViewSucess();
		}
	}

	public void PlayEnd()
	{
		m_gamePlayState.EndState();
	}

	public void InitMap(GAME_DEGREE degree)
	{
		// Old blocks go first because DestroyObject reads the old map size, which CreateMap then
		// overwrites; CreateViewerObject must follow CreateMap for the same reason.
		m_objectViewer.DestroyObject();
		// Relese also empties the unresolved-tile index, which CreateMap fills with Add and so
		// needs empty.
		MineMapData.Instance.Relese();
        UIGameState.Instance.UnViewSucess();

        switch (degree)
        {
            case GAME_DEGREE.BEGINNER:
                MineMapData.Instance.CreateMap(9, 9, 10);
                m_objectViewer.CreateViewerObject();
                m_gamePlayState.InitFlagCount(10);
                break;
            case GAME_DEGREE.COMPETENT:
                MineMapData.Instance.CreateMap(16, 16, 40);
                m_objectViewer.CreateViewerObject();
                m_gamePlayState.InitFlagCount(40);
                break;
            case GAME_DEGREE.PROFESSIONAL:
                MineMapData.Instance.CreateMap(30, 19, 99);
                m_objectViewer.CreateViewerObject();
                m_gamePlayState.InitFlagCount(99);
                break;
        }
        m_isCreateMap = true;
        m_blockOpenCount = 0;
		m_gamePlayState.StopState();
	}

	public void IniteMine(int exclusionX, int exclustionY)
	{
		// The first clicked tile is kept out of the random mine draw.
		MineMapData.Instance.SetExclusionIdx(exclusionX,exclustionY);
		MineMapData.Instance.MineSet();
	}

	public void OpenNomal(int x, int y)
	{
		// Counts are indexed [y][x]; a mine's count is int.MaxValue, which matches no case and
		// leaves its material unchanged.
		switch (MineMapData.Instance.MineBlockCount[y][x])
		{
		case 0:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.EMPTY);
			break;
		case 1:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.ONE);
			break;
		case 2:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.TWO);
			break;
		case 3:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.THREE);
			break;
		case 4:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.FOUR);
			break;
		case 5:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.FIVE);
			break;
		case 6:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.SIX);
			break;
		case 7:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.SEVEN);
			break;
		case 8:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.EIGHT);
			break;
		}
		m_blockOpenCount++;
		SuccessFinishCheck();
	}
	
	public void OpenBomb(int _x, int _y)
	{
		// Every mine still closed or marked undefined is opened and shown as exploded, while
		// flagged mines keep their flag material.
		int[] indexX = MineMapData.Instance.BombIndexX;
		int[] indexY = MineMapData.Instance.BombIndexY;
		int x = 0, y = 0;
		for (int i = 0; i < MineMapData.Instance.MineCount; i++)
		{
			x = indexX[i];
			y = indexY[i];
			if (MineMapData.Instance.MapOpen[y][x] == MAP_OPEN.CLOSE
			    || MineMapData.Instance.MapOpen[y][x] == MAP_OPEN.UNDEFINED)
			{
				MineMapData.Instance.MapOpen[y][x] = MAP_OPEN.OPEN;
				m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.BOOM);
			}
		}
		m_objectViewer.UpdateBlockState(_x, _y, MapObjectViewer.MAT_STATE.BOOM);
		GameFail();
	}

	public void CheckFlag(int x, int y)
	{
		// Reads the state RightClick just set: CHECK is a new flag, UNDEFINED a removed flag, and
		// CLOSE a plain closed tile again.
		switch (MineMapData.Instance.MapOpen[y][x])
		{
		case MAP_OPEN.CLOSE:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.CLOSE);
			break;
		case MAP_OPEN.CHECK:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.CHECK);
			m_gamePlayState.SubFlagCount();
			// A flagged tile counts toward the board total like an opened one, so placing a flag
			// can finish the game.
			m_blockOpenCount++;
			SuccessFinishCheck();
			break;
		case MAP_OPEN.UNDEFINED:
			m_objectViewer.UpdateBlockState(x, y, MapObjectViewer.MAT_STATE.UNDEFINED);
			m_gamePlayState.AddFlagCount();
			m_blockOpenCount--;
			break;
		}
	}

	public void SuccessFinishCheck()
	{
		// Win when opened plus flagged tiles cover the whole board, e.g. 81 on a 9 by 9 board, with
		// exactly as many flags as mines, so that every flag stands on a mine.
		if (MineMapData.Instance.MapMaxLength == m_blockOpenCount && m_gamePlayState.MineFlagCount == 0)
		{
			GameSuccess();
		}
		// One tile left with one flag left: every flag stands on a mine, and so does that last tile.
		else if (MineMapData.Instance.MapMaxLength - m_blockOpenCount == 1 && m_gamePlayState.MineFlagCount == 1)
		{
			// Takes the first row and first column still listed in NoSetIndex, which holds the
			// tiles neither opened nor flagged.
			int xIdx = 0;
			int yIdx = 0;
			foreach (KeyValuePair<int, Dictionary<int, int>> items in MineMapData.Instance.NoSetIndex)
			{
				yIdx = items.Key;
				foreach (KeyValuePair<int, int> itemsIdx in items.Value)
				{
					xIdx = itemsIdx.Key;
					break;
				}
				break;
			}

			if (MineMapData.Instance.MapData[yIdx][xIdx] == MAP_STATE.MINE)
			{
				// Flagging the last tile through the normal path updates the map, view, flag count
				// and counter together.
				MineMapData.Instance.RightClick(xIdx, yIdx);
				CheckFlag(xIdx, yIdx);
				GameSuccess();
			}
		}
	}

	public void GameSuccess()
	{
		PlayEnd();
        UIGameState.Instance.ViewSucess();
	}

	public void GameFail()
	{
		PlayEnd();
        UIGameState.Instance.ViewFail();
    }
}
