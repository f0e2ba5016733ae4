/*
 * Each frame, widens an orthographic camera's view on screens narrower than Width:Height, keeping
 * the visible width and top edge fixed.
 */
using UnityEngine;

public class ScaleCamera : MonoBehaviour
{
	public float Width = 16f;
	public float Height = 10f;

  private Camera m_camera;

	private float m_originalOrthoSize, m_targetAspect, m_aspect;

	// Use this for initialization
	void Start ()
	{
        m_camera = GetComponent<Camera>();
		m_originalOrthoSize = m_camera.orthographicSize;

		m_targetAspect = Width / Height;
		m_aspect = m_camera.aspect;
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_aspect = m_camera.aspect;
		
		if (m_camera.aspect < m_targetAspect)
		{
			// E.g. target 1.6, aspect 1.25 and original size 5 give 6.4, so the visible width
			// stays 2*5*1.6 = 16.
			m_camera.orthographicSize = m_originalOrthoSize * m_targetAspect / m_camera.aspect;
			// Lowering by the added size keeps the top edge at its original height.
			m_camera.transform.position = (-Vector3.up * (m_camera.orthographicSize - m_originalOrthoSize)) + (Vector3.forward * -100f);
		}
		else
		{
			m_camera.orthographicSize = m_originalOrthoSize;
			m_camera.transform.position = Vector3.forward * -100f;
		}
	}
}
