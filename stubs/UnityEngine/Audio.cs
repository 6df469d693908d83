// Part of the stand-in for the Unity engine: audio clips and sources, with no sound output.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; internal set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool m_Playing;
		[NonSerialized] float m_StartTime;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		// Ends after the clip's length unless looping; with no clip, or a clip of no length, plays until stopped.
		public bool isPlaying => m_Playing && (loop || clip == null || clip.length <= 0 || Time.time - m_StartTime < clip.length);
		public void Play() { m_Playing = true; m_StartTime = Time.time; }
		public void Stop() => m_Playing = false;
		public void Pause() => m_Playing = false;

		// Plays on each activation when playOnAwake and a clip is set; stops when disabled, as in Unity.
		internal override void Wake() { base.Wake(); if (m_Enabled && playOnAwake && clip != null) Play(); }
		internal override void Sleep(bool deactivating) => m_Playing = false;
	}
}
