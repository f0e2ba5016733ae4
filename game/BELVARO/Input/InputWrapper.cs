/*
 * Builds one shared InControl action set for menu navigation, with gamepad and keyboard default
 * bindings, and on every scene load swaps each Unity StandaloneInputModule under the scene's root
 * objects for an InControlInputModule driven by that set's move, submit and cancel actions. The
 * static Navigation field stays null until the first OnEnable creates it, and the null checks in
 * the static vibration calls make them do nothing until then. Vibration strength is a four-level
 * setting that is saved through PortablePrefs when assigned and read back by
 * LoadControllerSettings. Until that load runs, the static field holds its default, Off.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace BELVARO.Input {
public class InputWrapper : MonoBehaviour
{
    public enum VibrationSetting
    {
        Off,
        Low,
        Medium,
        High,
    }
    
    public class NavigationActionSet : PlayerActionSet
    {
        public PlayerAction Up;
        public PlayerAction Down;
        public PlayerAction Left;
        public PlayerAction Right;

        public PlayerAction Submit;
        public PlayerAction Cancel;
        public PlayerAction Pause;
        public PlayerTwoAxisAction MoveAction;

        public NavigationActionSet()
        {
            Up = CreatePlayerAction("up");
            Down = CreatePlayerAction("down");
            Left = CreatePlayerAction("left");
            Right = CreatePlayerAction("right");
            Submit = CreatePlayerAction("submit");
            Cancel = CreatePlayerAction("cancel");
            Pause = CreatePlayerAction("pause");

            // InControl takes the four actions as negative X, positive X, negative Y, positive Y,
            // so holding Up gives a positive Y value and Left a negative X value.
            MoveAction = CreateTwoAxisPlayerAction(Left, Right, Down, Up);
            
            //GamePad bindings
            Up.AddDefaultBinding(InputControlType.DPadUp);
            Up.AddDefaultBinding(InputControlType.LeftStickUp);
            //Keyboard bindings
            Up.AddDefaultBinding(Key.UpArrow);
            
            //GamePad bindings
            Down.AddDefaultBinding(InputControlType.DPadDown);
            Down.AddDefaultBinding(InputControlType.LeftStickDown);
            //Keyboard bindings
            Down.AddDefaultBinding(Key.DownArrow);

            //GamePad bindings
            Left.AddDefaultBinding(InputControlType.DPadLeft);
            Left.AddDefaultBinding(InputControlType.LeftStickLeft);
            //Keyboard bindings
            Left.AddDefaultBinding(Key.LeftArrow);

            //GamePad bindings
            Right.AddDefaultBinding(InputControlType.DPadRight);
            Right.AddDefaultBinding(InputControlType.LeftStickRight);
            //Keyboard bindings
            Right.AddDefaultBinding(Key.RightArrow);

            //GamePad bindings
            Submit.AddDefaultBinding(InputControlType.Action1);
            Cancel.AddDefaultBinding(InputControlType.Action2);
            //Keyboard bindings
            Submit.AddDefaultBinding(Key.Space);
            Submit.AddDefaultBinding(Key.Return);
            // Escape is also bound to Pause below, so one Escape press fires both Cancel and
            // Pause.
            Cancel.AddDefaultBinding(Key.Escape);
            
            //GamePad bindings
            Pause.AddDefaultBinding(InputControlType.Start);
            Pause.AddDefaultBinding(InputControlType.Menu);
            Pause.AddDefaultBinding(InputControlType.Options);
            Pause.AddDefaultBinding(InputControlType.System);
            //Keyboard bindings
            Pause.AddDefaultBinding(Key.Escape);
            Pause.AddDefaultBinding(Key.Backspace);
            
        }
    }
    
    public static NavigationActionSet Navigation;
    
    public const string SETTINGS_VIBRATION = "vibration";
    
    private static VibrationSetting sm_vibrateSetting;
    /// <summary>
    /// Maps the stored level to a strength from 0 to 1: Off gives 0, Low 0.33, Medium 0.66, and
    /// High or any value outside the enum gives 1.
    /// </summary>
    public static float VibrationIntensity
    {
        get
        {
            switch (sm_vibrateSetting)
            {
                case VibrationSetting.Off:
                    return 0.0f;
                case VibrationSetting.Low:
                    return 0.33f;
                case VibrationSetting.Medium:
                    return 0.66f;
                case VibrationSetting.High:
                default:
                    return 1.0f;
            }
        }
    }
    
    public static VibrationSetting VibrationSettings
    {
        get
        {
            return sm_vibrateSetting;
        }
        set
        {
            sm_vibrateSetting = value;
            // Stores the enum's integer value, from 0 for Off to 3 for High, which
            // LoadControllerSettings reads back.
            PortablePrefs.SetInt(InputWrapper.SETTINGS_VIBRATION, (int)sm_vibrateSetting);
        }
    }
    
    private List<GameObject> m_rootObjects = new List<GameObject>();


    private void OnEnable()
    {
        // Each enable builds a fresh action set, and OnDisable destroys it, so the bindings are
        // rebuilt from the defaults every time.
        Navigation = new NavigationActionSet();
        SceneManager.sceneLoaded += OnSceneLoad;

        InputManager.OnActiveDeviceChanged += OnActiveDeviceChangeHandler;
        InputManager.OnDeviceDetached += OnDeviceDetachedHandler;
        InputManager.OnDeviceAttached += OnDeviceAttachedHandler;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoad;
        Navigation.Destroy();

        InputManager.OnActiveDeviceChanged -= OnActiveDeviceChangeHandler;
        InputManager.OnDeviceDetached -= OnDeviceDetachedHandler;
        InputManager.OnDeviceAttached -= OnDeviceAttachedHandler;
    }
    
    public static void LoadControllerSettings()
    {
        int vs = PortablePrefs.GetInt(SETTINGS_VIBRATION, (int)VibrationSetting.High);
        // The stored integer is used as an index into the enum's values, which run 0 to 3 in
        // declaration order, so 2 gives Medium. A missing key gives High, and a stored number
        // outside 0–3 makes GetValue throw.
        sm_vibrateSetting = (VibrationSetting)System.Enum.GetValues(typeof(VibrationSetting)).GetValue(vs);
    }

    public void Initialize()
    {
        
    }

    void OnSceneLoad(Scene scene, LoadSceneMode mode)
    {
        // The list is reused across scene loads, so it is emptied first to keep roots from an
        // earlier scene from being walked again.
        m_rootObjects.Clear();
        
        scene.GetRootGameObjects(m_rootObjects);    
        for (int i = 0; i < m_rootObjects.Count; i++)
        {
            // Also checks the root object itself, but skips inactive objects, since
            // includeInactive defaults to false.
            StandaloneInputModule[] inputModules = m_rootObjects[i].GetComponentsInChildren<StandaloneInputModule>();
            foreach (StandaloneInputModule unityInputModule in inputModules)
            {
                GameObject parent = unityInputModule.gameObject;
                // Destroy only takes effect at the end of the frame, so for the rest of this frame
                // the old module and its replacement sit on the same object.
                Destroy(unityInputModule);
                InControlInputModule ic = parent.AddComponent<InControlInputModule>();
                ic.focusOnMouseHover = true;
                // If no action set exists yet, the new module's actions stay null.
                ic.MoveAction = Navigation?.MoveAction;
                ic.SubmitAction = Navigation?.Submit;
                ic.CancelAction = Navigation?.Cancel;
            }
        }
    }

    public static void Vibrate()
    {
        // Uses the device the action set last took input from, and does nothing when there is no
        // set or no active device.
        if(Navigation?.ActiveDevice != null)
            Navigation?.ActiveDevice.Vibrate(VibrationIntensity);
    }
    
    public static void StopVibration()
    {
        if(Navigation?.ActiveDevice != null)
            Navigation?.ActiveDevice.StopVibration();
    }
    
    private void OnActiveDeviceChangeHandler(InputDevice device)
    {
    }

    private void OnDeviceDetachedHandler(InputDevice device)
    {        
        Debug.Log("Detached device: " + device.Name);
    }

    private void OnDeviceAttachedHandler(InputDevice device)
    {
        Debug.Log("Attached device: " + device.Name);
    }
}
}
