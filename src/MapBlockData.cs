/*
 * Carries a block object's column and row, set by MapObjectViewer.
 */
using UnityEngine;

public class MapBlockData : MonoBehaviour
{
    public int m_indexX;
    public int m_indexY;
}
