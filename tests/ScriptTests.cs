using System;
using System.IO;
using System.Reflection;
using BELVARO.Input;
using Fungus;
using InControl;
using Steamworks;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's stand-ins are static, as Unity's are: the tests of this one class run one at a time,
// each in a scene of its own with an empty settings store.
public class ScriptTests : IDisposable
{
	/// <summary>
	/// CreateScene makes Test the active scene, so every object a test builds goes into it.
	/// </summary>
	public ScriptTests()
	{
		PortablePrefs.DeleteAll();
		InputManager.HeldKeys.Clear();
		// Without this, a pad attached in an earlier test would stay active and answer IsPressed
		// and Vibrate here; detaching also raises OnDeviceDetached for any listener.
		if (InputManager.ActiveDevice != null) InputManager.DetachDevice(InputManager.ActiveDevice);
		SceneManager.CreateScene("Test");
	}

	/// <summary>
	/// Destroys Test's root objects and disables their behaviours, which per
	/// InputWrapperHearsDevicesUntilDisabled stops an earlier test's wrapper from hearing devices
	/// or logging.
	/// </summary>
	public void Dispose() => SceneManager.UnloadSceneAsync("Test");

	/// <summary>
	/// Captures what Debug.Log writes, since the stub sends it to Console; finally restores the
	/// real output even when the action throws.
	/// </summary>
	static string Logged(Action action)
	{
		var stdout = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(stdout); }
		return log.ToString();
	}

	/// <summary>
	/// Puts the block on the first command's object, so an empty argument list throws. A null
	/// ActiveCommand afterwards means every command called Continue before Execute returned.
	/// </summary>
	static Block Block(params Command[] commands)
	{
		var block = commands[0].gameObject.AddComponent<Block>();
		block.CommandList.AddRange(commands);
		block.Execute();
		return block;
	}

	[Fact]
	public void PortablePrefsStoresValues()
	{
		PortablePrefs.SetInt("int", 3);
		PortablePrefs.SetFloat("float", 2.5f);
		PortablePrefs.SetString("string", "text");
		Assert.Equal(3, PortablePrefs.GetInt("int"));
		Assert.Equal(2.5f, PortablePrefs.GetFloat("float"));
		Assert.Equal("text", PortablePrefs.GetString("string"));
		PortablePrefs.DeleteKey("int");
		Assert.False(PortablePrefs.HasKey("int"));
		Assert.True(PortablePrefs.HasKey("string"));
		PortablePrefs.DeleteAll();
		Assert.False(PortablePrefs.HasKey("string"));
	}

	[Fact]
	public void PortablePrefsGivesDefaultsForMissingKeys()
	{
		Assert.Equal(7, PortablePrefs.GetInt("missing", 7));
		// The one-argument overloads give 0, 0f and null for a missing key.
		Assert.Equal(0, PortablePrefs.GetInt("missing"));
		Assert.Equal(2.5f, PortablePrefs.GetFloat("missing", 2.5f));
		Assert.Equal(0f, PortablePrefs.GetFloat("missing"));
		Assert.Equal("default", PortablePrefs.GetString("missing", "default"));
		Assert.Null(PortablePrefs.GetString("missing"));
	}

	// Built as a scene holds it; no Start of its own runs before the design's.
	static Camera Letterbox()
	{
		var letterbox = new GameObject("Letterbox");
		var background = new GameObject("Background").AddComponent<Camera>();
		background.transform.SetParent(letterbox.transform);
		// Off, so only TurnOnLetterboxDesign can turn it on.
		background.enabled = false;
		letterbox.AddComponent<SingletonToTurnOnLetterboxBackground>();
		return background;
	}

	[Fact]
	public void LetterboxDesignTurnsOnTheLastLetterboxCamera()
	{
		var earlier = Letterbox();
		var last = Letterbox();
		// Of two letterboxes, only the one built last is expected to come on.
		new GameObject("Design").AddComponent<TurnOnLetterboxDesign>().gameObject.SendMessage("Start");
		Assert.True(last.enabled);
		Assert.False(earlier.enabled);
	}

	/// <summary>
	/// Both cases keep the view's top edge, y plus size, at 5: at 4:3, -1 + 6 = 5; at 2:1, 0 + 5 =
	/// 5.
	/// </summary>
	[Theory]
	[InlineData(4f / 3f, 6f, -1f)]
	[InlineData(2f, 5f, 0f)]
	public void ScaleCameraKeepsTheTopEdgeOfTheView(float aspect, float size, float y)
	{
		var camera = new GameObject("Camera").AddComponent<Camera>();
		camera.aspect = aspect;
		camera.gameObject.AddComponent<ScaleCamera>();
		camera.gameObject.SendMessage("Start");
		camera.gameObject.SendMessage("Update");
		var position = camera.transform.position;
		// Rounding to three decimals absorbs float error in the scaled size and height. A tuple
		// makes one assertion report all four values at once.
		Assert.Equal((size, 0f, y, -100f), ((float)Math.Round(camera.orthographicSize, 3), position.x, (float)Math.Round(position.y, 3), position.z));
	}

	[Fact]
	public void SetSelectedObjectSelectsAndClears()
	{
		var eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
		var select = new GameObject("Flowchart").AddComponent<SetCurrentlySelectedGameObjectCommand>();
		select.Selection = new GameObject("Button").AddComponent<Selectable>();
		// A null ActiveCommand shows the command called Continue.
		Assert.Null(Block(select).ActiveCommand);
		Assert.Equal(select.Selection.gameObject, eventSystem.currentSelectedGameObject);
		// Running the same command again with no Selection is expected to clear the event system's
		// selection rather than keep the button.
		select.Selection = null;
		Assert.Null(Block(select).ActiveCommand);
		Assert.Null(eventSystem.currentSelectedGameObject);
	}

	[Fact]
	public void UnloadSceneUnloadsTheNamedScene()
	{
		var unload = new GameObject("Flowchart").AddComponent<UnloadSceneCommand>();
		unload.sceneName = "Menu";
		// Created after the flowchart object, so the flowchart stays in Test and survives Menu's
		// unload.
		var menu = SceneManager.CreateScene("Menu");
		SceneManager.LoadScene("Menu");
		Assert.Null(Block(unload).ActiveCommand);
		Assert.False(menu.isLoaded);
	}

	[Fact]
	public void UnlockAchievementUnlocksOnceStatsAreRequested()
	{
		var unlock = new GameObject("Flowchart").AddComponent<UnlockSteamAchievementCommand>();
		unlock.AchievementName = "FIRST_STEPS";
		// The Steamworks stub ignores SetAchievement until stats are requested, so this first
		// unlock is expected to leave the achievement unset.
		Assert.Null(Block(unlock).ActiveCommand);
		SteamUserStats.GetAchievement("FIRST_STEPS", out var achieved);
		Assert.False(achieved);
		// Sending Start to SteamUserStatsGet is what lets the second run of the same command
		// stick.
		new GameObject("Boot").AddComponent<SteamUserStatsGet>().gameObject.SendMessage("Start");
		Assert.Null(Block(unlock).ActiveCommand);
		SteamUserStats.GetAchievement("FIRST_STEPS", out achieved);
		Assert.True(achieved);
	}

	/// <summary>
	/// The group list puts Master first, then its Music and SFX children, so matching a path such
	/// as Master/SFX finds one group. The log of SetupRouting comes back with the mixer for tests
	/// that check it.
	/// </summary>
	static (AudioMixer, string) Routed(params string[] exposed)
	{
		var mixer = new AudioMixer(new[] { "Master", "Master/Music", "Master/SFX" }, exposed);
		var routing = new GameObject("Boot").AddComponent<SetupAudioRouting>();
		typeof(SetupAudioRouting).GetField("m_mixer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(routing, mixer);
		return (mixer, Logged(routing.SetupRouting));
	}

	[Fact]
	public void AudioRoutingSetsStoredLevelsAndGroups()
	{
		PortablePrefs.SetString("MusicVolume", "0.5");
		PortablePrefs.SetString("SFXVolume", "0");
		var (mixer, _) = Routed("MusicVolume", "SFXVolume", "VoicesVolume");
		mixer.GetFloat("MusicVolume", out var music);
		mixer.GetFloat("SFXVolume", out var sfx);
		mixer.GetFloat("VoicesVolume", out var voices);
		// 20·log10(0.5) ≈ -6.0206, so two decimals give -6.02. A stored "0" is expected at the
		// mixer's -80 dB floor. The unset voices level is expected at 0 dB, as
		// AudioLevelController gives for null.
		Assert.Equal(-6.02, music, 2);
		Assert.Equal(-80f, sfx);
		Assert.Equal(0f, voices);
		var manager = FungusManager.Instance.MusicManager;
		Assert.Equal(mixer.FindMatchingGroups("Master/Music")[0], manager.MusicMixerGroup);
		// Ambient is expected to share the SFX group, since the mixer has no ambient group.
		Assert.Equal("Master/SFX", manager.AmbientMixerGroup.path);
		Assert.Equal("Master/SFX", manager.SFXMixerGroup.path);
	}

	[Fact]
	public void AudioRoutingGoesOnPastAParameterTheMixerLacks()
	{
		// This mixer lacks VoicesVolume, so SetFloat returns False for it. Routing is expected to
		// log that and still set music and the SFX group.
		var (mixer, log) = Routed("MusicVolume", "SFXVolume");
		Assert.Contains("Setting voices: False", log);
		Assert.Contains("Setting music: True", log);
		Assert.Equal(mixer.FindMatchingGroups("Master/SFX")[0], FungusManager.Instance.MusicManager.SFXMixerGroup);
	}

	[Fact]
	public void AudioLevelBecomesAttenuation()
	{
		Assert.Equal(-6.02, AudioLevelController.GetAttenuationFromAudioLevel("0.5"), 2);
		Assert.Equal(-80f, AudioLevelController.GetAttenuationFromAudioLevel("0"));
		Assert.Equal(0f, AudioLevelController.GetAttenuationFromAudioLevel(null));
		// Both fail to parse, so full volume comes back.
		Assert.Equal(0f, AudioLevelController.GetAttenuationFromAudioLevel("loud"));
	}

	/// <summary>
	/// Replaces rather than adds, so each call states the whole set of held keys.
	/// </summary>
	static void Hold(params Key[] keys)
	{
		InputManager.HeldKeys.Clear();
		InputManager.HeldKeys.UnionWith(keys);
	}

	[Fact]
	public void NavigationFollowsKeysAndPad()
	{
		new GameObject("Boot").AddComponent<InputWrapper>();
		var navigation = InputWrapper.Navigation;
		Hold(Key.LeftArrow, Key.UpArrow);
		// The stub gives X as positive minus negative: Left gives 0 - 1 = -1, and Up gives Y = 1 -
		// 0 = 1.
		Assert.Equal((-1f, 1f), (navigation.MoveAction.X, navigation.MoveAction.Y));
		Hold(Key.RightArrow, Key.DownArrow);
		Assert.Equal((1f, -1f), (navigation.MoveAction.X, navigation.MoveAction.Y));
		Hold(Key.Space);
		Assert.True(navigation.Submit.IsPressed);
		Hold(Key.Return);
		Assert.True(navigation.Submit.IsPressed);
		Assert.False(navigation.Cancel.IsPressed);
		Hold(Key.Escape);
		// Escape is expected to drive both Cancel and Pause.
		Assert.True(navigation.Cancel.IsPressed && navigation.Pause.IsPressed);
		// With no keys held, only the attached pad, now the active device, can move X.
		Hold();
		var pad = new InputDevice("Pad");
		InputManager.AttachDevice(pad);
		pad.HeldControls.Add(InputControlType.DPadLeft);
		Assert.Equal(-1f, navigation.MoveAction.X);
	}

	[Fact]
	public void InputWrapperHearsDevicesUntilDisabled()
	{
		var wrapper = new GameObject("Boot").AddComponent<InputWrapper>();
		var pad = new InputDevice("Pad");
		Assert.Equal("Attached device: Pad", Logged(() => InputManager.AttachDevice(pad)).Trim());
		Assert.Equal("Detached device: Pad", Logged(() => InputManager.DetachDevice(pad)).Trim());
		wrapper.enabled = false;
		Hold(Key.Space);
		// Space is held, yet Submit must stop reporting it once the wrapper is disabled.
		Assert.False(InputWrapper.Navigation.Submit.IsPressed);
		Assert.Empty(Logged(() => InputManager.AttachDevice(pad)));
		var eventSystem = new GameObject("EventSystem").AddComponent<StandaloneInputModule>().gameObject;
		// A disabled wrapper is expected to leave a loaded scene's StandaloneInputModule alone.
		SceneManager.LoadScene("Test");
		Assert.Null(eventSystem.GetComponent<InControlInputModule>());
	}

	[Fact]
	public void LoadedSceneGetsAnInControlInputModule()
	{
		new GameObject("Boot").AddComponent<InputWrapper>();
		var eventSystem = new GameObject("EventSystem");
		var child = new GameObject("Module");
		// The module sits on a child, so the swap has to reach below the EventSystem's own object.
		child.transform.SetParent(eventSystem.transform);
		child.AddComponent<StandaloneInputModule>();
		SceneManager.LoadScene("Test");
		Assert.Null(child.GetComponent<StandaloneInputModule>());
		var module = child.GetComponent<InControlInputModule>();
		Assert.True(module.focusOnMouseHover);
		Assert.Same(InputWrapper.Navigation.MoveAction, module.MoveAction);
		Assert.Same(InputWrapper.Navigation.Submit, module.SubmitAction);
		Assert.Same(InputWrapper.Navigation.Cancel, module.CancelAction);
	}

	[Fact]
	public void VibrationSettingIsSavedAndLoaded()
	{
		// An empty store is expected to give High.
		InputWrapper.LoadControllerSettings();
		Assert.Equal(InputWrapper.VibrationSetting.High, InputWrapper.VibrationSettings);
		InputWrapper.VibrationSettings = InputWrapper.VibrationSetting.Low;
		// Low is stored as the int 1 under "vibration", and 2 reads back as Medium.
		Assert.Equal(1, PortablePrefs.GetInt("vibration"));
		PortablePrefs.SetInt("vibration", 2);
		InputWrapper.LoadControllerSettings();
		Assert.Equal(InputWrapper.VibrationSetting.Medium, InputWrapper.VibrationSettings);
	}

	[Fact]
	public void VibrateRumblesTheActiveDevice()
	{
		new GameObject("Boot").AddComponent<InputWrapper>();
		var pad = new InputDevice("Pad");
		InputManager.AttachDevice(pad);
		// Settings 0 to 3 are expected to map to these intensities in order.
		var intensities = new[] { 0f, 0.33f, 0.66f, 1f };
		for (var setting = 0; setting < 4; setting++)
		{
			InputWrapper.VibrationSettings = (InputWrapper.VibrationSetting)setting;
			InputWrapper.Vibrate();
			Assert.Equal(intensities[setting], pad.Vibration);
		}
		InputWrapper.StopVibration();
		Assert.Equal(0f, pad.Vibration);
		InputManager.DetachDevice(pad);
		// With no active device, Vibrate must not throw and the detached pad stays at 0.
		InputWrapper.Vibrate();
		Assert.Equal(0f, pad.Vibration);
	}
}
