// Stand-in for the Fungus library, which no registry here serves: a block runs its commands in order,
// and the music manager keeps the mixer group of each channel. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace Fungus
{
	[AttributeUsage(AttributeTargets.Class)]
	public class CommandInfoAttribute : Attribute
	{
		public CommandInfoAttribute(string category, string commandName, string helpText) { }
	}

	public class Command : MonoBehaviour
	{
		public Block ParentBlock { get; internal set; }

		public virtual void OnEnter() { }

		// Hands on to the next command of the block.
		public void Continue() => ParentBlock.ExecuteCommand(ParentBlock.CommandList.IndexOf(this) + 1);
	}

	public class Block : MonoBehaviour
	{
		public List<Command> CommandList = new List<Command>();
		// The command that runs and has not continued yet; null once the last one has.
		public Command ActiveCommand { get; private set; }

		public void Execute() => ExecuteCommand(0);

		internal void ExecuteCommand(int index)
		{
			ActiveCommand = index < CommandList.Count ? CommandList[index] : null;
			if (ActiveCommand == null) return;
			ActiveCommand.ParentBlock = this;
			ActiveCommand.OnEnter();
		}
	}

	public class MusicManager
	{
		public AudioMixerGroup MusicMixerGroup { get; private set; }
		public AudioMixerGroup AmbientMixerGroup { get; private set; }
		public AudioMixerGroup SFXMixerGroup { get; private set; }

		public void SetMusicMixerGroup(AudioMixerGroup group) => MusicMixerGroup = group;
		public void SetAmbientMixerGroup(AudioMixerGroup group) => AmbientMixerGroup = group;
		public void SetSFXMixerGroup(AudioMixerGroup group) => SFXMixerGroup = group;
	}

	public class FungusManager
	{
		public static FungusManager Instance { get; } = new FungusManager();
		public MusicManager MusicManager { get; } = new MusicManager();
	}
}
