/*
 * Turns the first touch into button presses. When a touch begins, a ray from the UI camera picks a
 * UIButton on the UI layer and calls its ClickDown; when all touches end, that same button gets
 * ClickUp.
 */
using UnityEngine;

public class UIInputManager : MonoBehaviour
{
	private int uiLayerMask;
	private bool m_bClick;
	private UIButton m_clickButton;

	[SerializeField]
	private Camera m_uiCamera;

	[SerializeField]
	private string m_uiLayerName = "UI";

	void Awake()
	{
		uiLayerMask = 1 << LayerMask.NameToLayer(m_uiLayerName);
	}

	void Update()
	{
		//Click Event
		if (0 < Input.touchCount) 
    	{
			Touch touch = Input.GetTouch(0);
			if (!m_bClick) 
			{
                //is button layer
                ClickDown(touch.position);
				m_bClick = true;
        	}
    	}
		else if(m_bClick)
		{
			ClickUp();
			m_bClick = false;
		}
	}

	void ClickDown(Vector3 touchPos)
	{
		RaycastHit hit;
        // ScreenToWorldPoint reads z as the distance from the camera, so 0 starts the ray on the
        // camera's own plane.
        touchPos.z = 0.0f;
        	
		Vector3 clickPos = m_uiCamera.ScreenToWorldPoint(touchPos);
		if(Physics.Raycast(clickPos, m_uiCamera.transform.forward,out hit,50.0f, uiLayerMask))
		{
			m_clickButton = hit.collider.GetComponent<UIButton>();
			if(null != m_clickButton){
				m_clickButton.ClickDown();
			}
		}
	}

	void ClickUp()
	{
		if(null != m_clickButton){
			m_clickButton.ClickUp();
		}
		m_clickButton = null;
	}
}
