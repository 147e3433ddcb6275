/*
 * Forwards a press on this button to m_target by calling the method named m_methodName through
 * SendMessage, on press when m_eventClickDown is set and on release otherwise.
 */
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField]
	private MonoBehaviour m_target;
	
	[SerializeField]
	private string m_methodName;

	[SerializeField]
	private bool m_eventClickDown;

	public void ClickDown()
	{
		if(m_eventClickDown && (null != m_target)){
			m_target.SendMessage(m_methodName);	
		}
	}

	public void ClickUp()
	{
		if(!m_eventClickDown && (null != m_target))
			m_target.SendMessage(m_methodName);	
	}
}
