/*
 * Shows the board as a grid of block objects under this transform, one per tile, and changes a
 * tile's look by swapping its shared material. Blocks are sized from MineMapData's current map
 * size, so CreateViewerObject, ResetState and DestroyObject all expect that size to match the grid
 * they work on.
 */
using UnityEngine;

public class MapObjectViewer : MonoBehaviour
{
    public enum MAT_STATE
    {
		EMPTY,
		ONE,
		TWO,
		THREE,
		FOUR,
		FIVE,
		SIX,
		SEVEN,
		EIGHT,
		CLOSE,
		CHECK,
		UNDEFINED,
		BOOM,
		COUNT,
    }

    private int m_layer;

	[SerializeField]
	private GameObject m_blockPrefab;

	[SerializeField]
	private Material[] m_mineViewMat;

	private Transform m_myTrs;
	private GameObject[][] m_viewObjects;

	private float m_XsizeHalf;
	private float m_YsizeHalf;

	void Awake()
	{
		m_myTrs = transform;
		m_layer = LayerMask.NameToLayer("Ignore Raycast");
	}

	public void CreateViewerObject()
	{
		int xSize = MineMapData.Instance.MapSizeX;
		int ySize = MineMapData.Instance.MapSizeY;

		// Offsets that centre the grid on this transform: for 9 columns the half is 4, so columns
		// 0 to 8 sit at -4 to 4.
		m_XsizeHalf = xSize * 0.5f- 0.5f;
		m_YsizeHalf = ySize * 0.5f - 0.5f;
		
		m_viewObjects = new GameObject[ySize][];
		for (int y = 0; y < ySize; y++)
		{
			m_viewObjects[y] = new GameObject[xSize];
			for (int x = 0; x < xSize; x++)
			{
				m_viewObjects[y][x] = GetBlockInstance(x, y);
			}
		}
		
		//block size to 5.1f
		float scale = 5.1f / ySize;
		m_myTrs.localScale = new Vector3(scale, scale, 1.0f);
	}

	GameObject GetBlockInstance(int x, int y)
	{
		GameObject blockObj = Instantiate(m_blockPrefab) as GameObject;
		Transform blockTrs = blockObj.transform;
		MapBlockData blockData = blockObj.GetComponent<MapBlockData>();
		blockData.m_indexX = x;
		blockData.m_indexY = y;
		// This is the layer that GamePlayInput raycasts against.
		blockObj.layer = m_layer;
		blockObj.GetComponent<Renderer>().sharedMaterial = m_mineViewMat[(int)MAT_STATE.CLOSE];
		blockTrs.parent = m_myTrs;
		blockTrs.localPosition = new Vector3(x - m_XsizeHalf, y - m_YsizeHalf, -1.0f);
		blockTrs.localRotation = Quaternion.identity;
		blockTrs.localScale = Vector3.one;
		return blockObj;
	}

	public void UpdateBlockState(int x, int y, MAT_STATE state)
	{
		m_viewObjects[y][x].GetComponent<Renderer>().sharedMaterial = m_mineViewMat[(int)state];
	}

	public void ResetState()
	{
		int xSize = MineMapData.Instance.MapSizeX;
		int ySize = MineMapData.Instance.MapSizeY;
		for (int y = 0; y < ySize; y++)
		{
			for (int x = 0; x < xSize; x++)
			{
				m_viewObjects[y][x].GetComponent<Renderer>().sharedMaterial = m_mineViewMat[(int)MAT_STATE.CLOSE];
			}
		}
	}

	public void DestroyObject()
	{
		int xSize = MineMapData.Instance.MapSizeX;
		int ySize = MineMapData.Instance.MapSizeY;

		//destroy
		if (m_viewObjects != null)
		{
			for (int y = 0; y < ySize; y++)
			{
				for (int x = 0; x < xSize; x++)
				{
					if (null != m_viewObjects[y][x])
					{
						Destroy(m_viewObjects[y][x]);
						m_viewObjects[y][x] = null;
					}
				}
				m_viewObjects[y] = null;
			}
			m_viewObjects = null;
		}
	}
}
