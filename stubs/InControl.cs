// Stand-in for the InControl input library, which no registry here serves: actions bound to keys and
// to the controls of the active device. Written from the scripts' calls; the example and the tests
// hold keys in InputManager.HeldKeys and controls in InputDevice.HeldControls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		Action1, Action2, Start, Menu, Options, System,
	}

	public enum Key { UpArrow, DownArrow, LeftArrow, RightArrow, Space, Return, Escape, Backspace }

	public class InputDevice
	{
		public string Name { get; }
		public readonly HashSet<InputControlType> HeldControls = new HashSet<InputControlType>();
		// How hard the device rumbles, from 0 to 1.
		public float Vibration { get; private set; }

		public InputDevice(string name) => Name = name;

		public void Vibrate(float intensity) => Vibration = intensity;
		public void StopVibration() => Vibration = 0f;
	}

	public static class InputManager
	{
		public static readonly HashSet<Key> HeldKeys = new HashSet<Key>();
		public static InputDevice ActiveDevice { get; private set; }

		public static event Action<InputDevice> OnActiveDeviceChanged;
		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;

		// An attached device becomes the active one.
		public static void AttachDevice(InputDevice device)
		{
			OnDeviceAttached?.Invoke(device);
			// Attaching makes the device active here, while InControl picks the active device by
			// which one was used last.
			ActiveDevice = device;
			OnActiveDeviceChanged?.Invoke(device);
		}

		public static void DetachDevice(InputDevice device)
		{
			OnDeviceDetached?.Invoke(device);
			if (ActiveDevice != device) return;
			ActiveDevice = null;
			OnActiveDeviceChanged?.Invoke(null);
		}
	}

	public class PlayerAction
	{
		private readonly PlayerActionSet m_owner;
		private readonly List<InputControlType> m_controls = new List<InputControlType>();
		private readonly List<Key> m_keys = new List<Key>();

		internal PlayerAction(PlayerActionSet owner) => m_owner = owner;

		public void AddDefaultBinding(InputControlType control) => m_controls.Add(control);
		public void AddDefaultBinding(Key key) => m_keys.Add(key);

		// A destroyed set's actions no longer update.
		public bool IsPressed => !m_owner.IsDestroyed && (m_keys.Any(InputManager.HeldKeys.Contains)
			|| m_owner.ActiveDevice != null && m_controls.Any(m_owner.ActiveDevice.HeldControls.Contains));
		/// <summary>
		/// Only 1 or 0 here, while InControl's actions report analog values between 0 and 1 for
		/// sticks and triggers.
		/// </summary>
		public float Value => IsPressed ? 1f : 0f;
	}

	public class PlayerTwoAxisAction
	{
		private readonly PlayerAction m_negativeX, m_positiveX, m_negativeY, m_positiveY;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			m_negativeX = negativeX; m_positiveX = positiveX; m_negativeY = negativeY; m_positiveY = positiveY;
		}

		public float X => m_positiveX.Value - m_negativeX.Value;
		public float Y => m_positiveY.Value - m_negativeY.Value;
	}

	public class PlayerActionSet
	{
		public bool IsDestroyed { get; private set; }
		public InputDevice ActiveDevice => InputManager.ActiveDevice;

		protected PlayerAction CreatePlayerAction(string name) => new PlayerAction(this);

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY) =>
			new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);

		public void Destroy() => IsDestroyed = true;
	}

	public class InControlInputModule : MonoBehaviour
	{
		public bool focusOnMouseHover;
		public PlayerTwoAxisAction MoveAction;
		public PlayerAction SubmitAction;
		public PlayerAction CancelAction;
	}
}
