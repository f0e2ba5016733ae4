// Does the engine's part, as the game's scenes would: builds their objects, sends them Unity's calls
// and prints what each script did.
using System;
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

// The first scene.
PortablePrefs.Initialize();
PortablePrefs.SetString("MusicVolume", "0.5");
PortablePrefs.SetString("SFXVolume", "0.25");
PortablePrefs.SetString("VoicesVolume", "1");
PortablePrefs.Save();

// Built before any CreateScene call, so it lands in the first scene, Boot, which stays loaded.
var boot = new GameObject("Boot");
boot.AddComponent<InputWrapper>();
boot.AddComponent<SteamUserStatsGet>();
var routing = boot.AddComponent<SetupAudioRouting>();
var mixer = new AudioMixer(new[] { "Master", "Master/Music", "Master/SFX" }, new[] { "MusicVolume", "SFXVolume", "VoicesVolume" });
// Does the Inspector's job for the private m_mixer field; GetField gives null if no such field
// exists, and SetValue then throws.
typeof(SetupAudioRouting).GetField("m_mixer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(routing, mixer);
// Sends Start to each component in the order they were added; the tests expect SteamUserStatsGet's
// Start to be what lets an achievement be unlocked later.
boot.SendMessage("Start");
InputWrapper.LoadControllerSettings();
routing.SetupRouting();
mixer.GetFloat("MusicVolume", out var music);
mixer.GetFloat("SFXVolume", out var sfx);
mixer.GetFloat("VoicesVolume", out var voices);
var musicManager = FungusManager.Instance.MusicManager;
Console.WriteLine($"Audio: music {music:0.00} dB, SFX {sfx:0.00} dB, voices {voices:0.00} dB; music plays into {musicManager.MusicMixerGroup.path}, "
	+ $"ambient into {musicManager.AmbientMixerGroup.path}, SFX into {musicManager.SFXMixerGroup.path}");

var letterbox = new GameObject("Letterbox");
var background = new GameObject("Background camera").AddComponent<Camera>();
background.transform.SetParent(letterbox.transform);
// Off to begin with, so the line printed below shows whether the Menu scene's design turned it on.
background.enabled = false;
letterbox.AddComponent<SingletonToTurnOnLetterboxBackground>();

var camera = new GameObject("Main camera").AddComponent<Camera>();
camera.aspect = 4f / 3f;
camera.gameObject.AddComponent<ScaleCamera>();
camera.gameObject.SendMessage("Start");
camera.gameObject.SendMessage("Update");
Console.WriteLine($"Camera on a 4:3 screen: size {camera.orthographicSize}, position {camera.transform.position}");

// Made while Boot is still the active scene, so unloading Menu later leaves the flowchart and its
// running block in place.
var flowchart = new GameObject("Flowchart");
var block = flowchart.AddComponent<Block>();

// The second scene, as its file holds it.
var menu = SceneManager.CreateScene("Menu");
// CreateScene made Menu the active scene, so these objects become its content and are destroyed
// when it unloads.
var eventSystem = new GameObject("EventSystem");
eventSystem.AddComponent<EventSystem>();
eventSystem.AddComponent<StandaloneInputModule>();
var button = new GameObject("Button").AddComponent<Selectable>();
var design = new GameObject("Letterbox design");
design.AddComponent<TurnOnLetterboxDesign>();
// Raises sceneLoaded, which the module swap printed below depends on; the design's Start is sent
// only after the load.
SceneManager.LoadScene("Menu");
design.SendMessage("Start");
Console.WriteLine($"Letterbox: background camera on: {background.enabled}");
var module = eventSystem.GetComponent<InControlInputModule>();
Console.WriteLine($"Input module: StandaloneInputModule left: {eventSystem.GetComponent<StandaloneInputModule>() != null}; "
	+ $"InControlInputModule moves with Navigation: {module.MoveAction == InputWrapper.Navigation.MoveAction}, focus on hover: {module.focusOnMouseHover}");

var pad = new InputDevice("Pad");
InputManager.AttachDevice(pad);
// The setting runs from 0 (off) to 3 (high); the tests expect Medium to rumble at 0.66.
InputWrapper.VibrationSettings = InputWrapper.VibrationSetting.Medium;
InputWrapper.Vibrate();
Console.WriteLine($"Pad rumble at Medium: {pad.Vibration}");

var select = flowchart.AddComponent<SetCurrentlySelectedGameObjectCommand>();
select.Selection = button;
var unlock = flowchart.AddComponent<UnlockSteamAchievementCommand>();
unlock.AchievementName = "MENU_REACHED";
var unload = flowchart.AddComponent<UnloadSceneCommand>();
unload.sceneName = "Menu";
// The Fungus stub runs these in order within Execute, each Continue starting the next, so all
// results are ready on the next line.
block.CommandList.AddRange(new Command[] { select, unlock, unload });
block.Execute();
// EventSystem.current still names Menu's event system after the unload, because the stub sets it
// only in OnEnable.
Console.WriteLine($"Selected object: {EventSystem.current.currentSelectedGameObject.name}");
Console.WriteLine($"Scene Menu loaded after the block: {menu.isLoaded}");
SteamUserStats.GetAchievement("MENU_REACHED", out var unlocked);
Console.WriteLine($"Achievement MENU_REACHED unlocked: {unlocked}");
