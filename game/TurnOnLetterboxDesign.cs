using UnityEngine;

public class TurnOnLetterboxDesign : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Called from Start so the singleton's Awake has already run.
		SingletonToTurnOnLetterboxBackground.TurnOnLetterbox();
	}
}
