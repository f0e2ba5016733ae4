/*
 * Applies saved music, SFX and voice levels to the mixer's exposed parameters, then routes Fungus
 * music, ambient and SFX output into mixer groups; SetupRouting must be called explicitly.
 */
using UnityEngine;
using UnityEngine.Audio;
using Fungus;

public class SetupAudioRouting : MonoBehaviour
{
	[SerializeField] private AudioMixer m_mixer;

	public void SetupRouting()
  {
	  // SetFloat returns false when no parameter of that name is exposed; the result is only
	  // logged.
	  bool retVal = m_mixer.SetFloat("MusicVolume", AudioLevelController.GetAttenuationFromAudioLevel(PortablePrefs.GetString("MusicVolume")));
	  Debug.Log("Setting music: " + retVal);
	  retVal = m_mixer.SetFloat("SFXVolume", AudioLevelController.GetAttenuationFromAudioLevel(PortablePrefs.GetString("SFXVolume")));
	  Debug.Log("Setting SFX: " + retVal);
	  retVal = m_mixer.SetFloat("VoicesVolume", AudioLevelController.GetAttenuationFromAudioLevel(PortablePrefs.GetString("VoicesVolume")));
	  Debug.Log("Setting voices: " + retVal);
	  
	  FungusManager.Instance.MusicManager.SetMusicMixerGroup(m_mixer.FindMatchingGroups("Master/Music")[0]);
	  // Ambient and SFX share the first group matching Master/SFX.
	  FungusManager.Instance.MusicManager.SetAmbientMixerGroup(m_mixer.FindMatchingGroups("Master/SFX")[0]);
	  FungusManager.Instance.MusicManager.SetSFXMixerGroup(m_mixer.FindMatchingGroups("Master/SFX")[0]);
	}
}
