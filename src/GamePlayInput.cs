/*
 * Turns mouse clicks on the board into moves, but only while the game is in the PLAY state. Each
 * click is raycast onto a block object, and its MapBlockData gives the tile's column and row. A
 * left click opens the tile, placing the mines first if none exist yet, and a right click cycles
 * its flag. MineMapData applies the move, and GamePlayMgr redraws the tiles and judges a win or
 * loss.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayInput : MonoBehaviour
{
	private int layerMask;

	void Awake()
	{
		// MapObjectViewer puts every block object on this same layer, so the raycasts below look
		// for tiles there.
		layerMask = 1 << LayerMask.NameToLayer("Ignore Raycast");
	}

	void Update()
	{
		if(GamePlayMgr.Instance.PlayState == GamePlayState.GAME_STATE.PLAY)
		{
			RaycastHit hit;
			MapBlockData blockData;
			int posX, posY;
			//left click
			if(Input.GetMouseButtonDown(0))
			{
            	if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,20.0f,layerMask))
            	{
					blockData = hit.transform.GetComponent<MapBlockData>();
					posX = blockData.m_indexX;
					posY = blockData.m_indexY;
					// Mines are placed on the first left click of each board, with the clicked
					// tile left out of the draw, and only then is that tile opened.
					if(!MineMapData.Instance.IsCreateMine)
					{
						GamePlayMgr.Instance.IniteMine(posX,posY);
						CheckCommon(posX,posY);
					}
					else
					{
						CheckCommon(posX,posY);
					}
            	}
			}

			//rigth click
			if(Input.GetMouseButtonDown(1))
			{
				if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,20.0f,layerMask))
				{
					blockData = hit.transform.GetComponent<MapBlockData>();
					posX = blockData.m_indexX;
					posY = blockData.m_indexY;
					CheckFlag(posX,posY);
				}

			}
		}
	}

	void CheckFlag(int x, int y)
	{
		if(MineMapData.Instance.RightClick(x,y))
			GamePlayMgr.Instance.CheckFlag(x,y);
	}

	void CheckCommon(int x, int y)
	{
		List<Vector2> openList;
		// LeftClick returns true only for a closed mine; otherwise every tile it opened, one or
		// many, is redrawn and counted.
		if(!MineMapData.Instance.LeftClick(x,y,out openList))
		{
			foreach(Vector2 blockIndex in openList)
				GamePlayMgr.Instance.OpenNomal((int)blockIndex.x,(int)blockIndex.y);

		}
		else
		{
			GamePlayMgr.Instance.OpenBomb(x,y);
		}

	}
}
