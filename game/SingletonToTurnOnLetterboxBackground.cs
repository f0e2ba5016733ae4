using UnityEngine;

public class SingletonToTurnOnLetterboxBackground : MonoBehaviour
{
	static SingletonToTurnOnLetterboxBackground Instance { get; set; }
	
	Camera m_backgroundCamera;

	void Awake()
	{
		// The last instance to wake replaces any earlier one.
		Instance = this;
		// Found here, not in Start, so it is set before any other object's Start calls TurnOnLetterbox.
		m_backgroundCamera = GetComponentInChildren<Camera>();
	}

	/// <summary>
	/// Needs an instance whose Awake has run and found a child camera.
	/// </summary>
	public static void TurnOnLetterbox()
	{
		if (!Instance.m_backgroundCamera.enabled)
		{
			Instance.m_backgroundCamera.enabled = true;
		}
	}
}
