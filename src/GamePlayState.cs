/*
 * Keeps the game's STOP, PLAY or END state, the number of flags left and a play timer, and mirrors
 * the flag count and whole seconds to UIGameState. StopState clears the timer, PlayState runs it
 * and EndState freezes it.
 */
using UnityEngine;

public class GamePlayState : MonoBehaviour
{
	public enum GAME_STATE
	{
		STOP,
		PLAY,
		END,
		COUNT,
	}

	private bool m_bUpdateTime;

    //mine flag count
    private int m_mineFlagCount;

	//elapsed time
	private float m_elapsedTime;
	private int m_ioldTime;

	//gamle state
	private GAME_STATE m_state;

	public GAME_STATE State
	{
		get { return m_state; }
	}

    public int MineFlagCount
    {
        set { m_mineFlagCount = value; }
        get { return m_mineFlagCount; }
    }
    
	public float ElaspsedTime
    {
        get { return m_elapsedTime; }
    }

	void Awake()
	{
		m_bUpdateTime = false;
	}

	public void StopState()
	{
		m_state = GAME_STATE.STOP;
		m_elapsedTime = 0;
		// -1 differs from every whole second, so the next Update always writes the time.
		m_ioldTime = -1;
		m_bUpdateTime = false;
		UIGameState.Instance.TimeCount = 0;
	}

	public void PlayState()
	{
		m_state = GAME_STATE.PLAY;
		m_bUpdateTime = true;
	}

	public void EndState()
	{
		m_state = GAME_STATE.END;
		m_bUpdateTime = false;
	}

	public void InitFlagCount(int count)
	{
		// Flags left start at the mine count; SubFlagCount and AddFlagCount move it as flags are
		// placed and removed.
		m_mineFlagCount = count;
        UIGameState.Instance.MineCount = m_mineFlagCount;
    }
	
	public void AddFlagCount()
	{
		m_mineFlagCount++;
        UIGameState.Instance.MineCount = m_mineFlagCount;
    }
	
	public void SubFlagCount()
	{
		m_mineFlagCount--;
        UIGameState.Instance.MineCount = m_mineFlagCount;
    }

	void Update()
	{
		if(m_bUpdateTime)
		{
			m_elapsedTime += Time.deltaTime;
			// The text is rewritten only when the whole-second value changes, e.g. once as time
			// passes from 2.98 to 3.01.
			int timeStamp = (int)m_elapsedTime;
			if(timeStamp != m_ioldTime)
			{
				//one sec
				m_ioldTime = timeStamp;
				UIGameState.Instance.TimeCount = m_ioldTime;
			}
		}
	}
}
