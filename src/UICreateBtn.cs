/*
 * Button targets that stop any running game and build a new board of the chosen difficulty, or
 * start play on the current board.
 */
using UnityEngine;

public class UICreateBtn : MonoBehaviour
{
	public void CreateEasy()
	{
		GamePlayMgr.Instance.PlayStop();
		GamePlayMgr.Instance.InitMap(GamePlayMgr.GAME_DEGREE.BEGINNER);
	}

	public void CreateNomal()
	{
		GamePlayMgr.Instance.PlayStop();
		GamePlayMgr.Instance.InitMap(GamePlayMgr.GAME_DEGREE.COMPETENT);
	}

	public void CreateHard()
	{
		GamePlayMgr.Instance.PlayStop();
		GamePlayMgr.Instance.InitMap(GamePlayMgr.GAME_DEGREE.PROFESSIONAL);
	}

	public void PlayStart()
	{
		GamePlayMgr.Instance.PlayStart();
	}
}
