using UnityEngine;

public class SingletonToTurnOnLetterboxBackground : MonoBehaviour
{
	static SingletonToTurnOnLetterboxBackground Instance { get; set; }
	
	Camera m_backgroundCamera;

	void Awake()
	{
		// The last instance to wake replaces any earlier one.
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		m_backgroundCamera = GetComponentInChildren<Camera>();
	}

	/// <summary>
	/// Needs an instance whose Awake has run, and whose Start has found a child camera.
	/// </summary>
	public static void TurnOnLetterbox()
	{
		if (!Instance.m_backgroundCamera.enabled)
		{
			Instance.m_backgroundCamera.enabled = true;
		}
	}
}
