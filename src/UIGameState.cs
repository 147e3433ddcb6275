/*
 * Gives scene-wide access to the text meshes that show flags left, elapsed seconds and the game
 * result; its setters only write text and keep no value. Other classes reach it through Instance,
 * which is set in Awake and cleared on destroy.
 */
using UnityEngine;

public class UIGameState : MonoBehaviour
{
	private static UIGameState instance;

    [SerializeField]
    private TextMesh m_mineCount;

    [SerializeField]
    private TextMesh m_timeCount;

    [SerializeField]
    private TextMesh m_sucessView;

    void Awake()
    {
		instance = this;
    }

    void OnDestroy()
    {
        instance = null;   
    }

    public static UIGameState Instance
    {
        get { return instance; }
    }

    public int MineCount
    {
        set { m_mineCount.text = value.ToString(); }
    }

    public int TimeCount
    {
        set { m_timeCount.text = value.ToString(); }
    }

    public void ViewSucess()
    {
        m_sucessView.text = "Sucess";
    }

    public void ViewFail()
    {
        m_sucessView.text = "Fail";
    }

    public void UnViewSucess()
    {
        m_sucessView.text = string.Empty;
    }
}
