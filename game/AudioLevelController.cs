using System.Globalization;

public static class AudioLevelController
{
	/// <summary>
	/// Turns a stored level, the text of a volume from 0 to 1, into the attenuation in decibels that
	/// an AudioMixer takes.
	/// </summary>
	public static float GetAttenuationFromAudioLevel(string level)
	{
		float volume;
		// Nothing saved (null), or text that is no number, plays at full volume.
		if (!float.TryParse(level, NumberStyles.Float, CultureInfo.InvariantCulture, out volume))
			return 0f;
		// Silence is the mixer's floor.
		if (volume <= 0f)
			return -80f;
		return 20f * (float)System.Math.Log10(volume);
	}
}
