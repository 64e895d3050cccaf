// Stand-in for the Unity engine (UnityEngine, Unity 3.5/4 API): legacy Animation timing, and
// AudioSource / AudioClip / AudioListener state. Clips animate nothing (the art is missing): a state
// only keeps time, so code that waits for an animation to end moves on. A state asked for by a name
// that has no clip is a blank placeholder clip of PLACEHOLDER_LENGTH seconds. The one curve a clip may
// carry is the object's local scale (linear from its first to its last key), sampled as Unity samples
// a playing clip, the last key when a clip that plays once ends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object
	{
		public float length = Animation.PLACEHOLDER_LENGTH;
		internal Vector3[] localScale;
	}

	public class AnimationState
	{
		internal bool mPlaying;
		internal AnimationClip mClip;
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public bool enabled { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public void AddMixingTransform(Transform mix) { }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public const float PLACEHOLDER_LENGTH = 0.25f;

		// name, length and clip of each clip: what a clone copies
		internal List<string> mClipNames = new List<string>();
		internal List<float> mClipLengths = new List<float>();
		internal List<AnimationClip> mClips = new List<AnimationClip>();
		internal WrapMode mWrapMode;
		[NonSerialized] private Dictionary<string, AnimationState> mStates;

		public WrapMode wrapMode { get { return mWrapMode; } set { mWrapMode = value; } }

		private Dictionary<string, AnimationState> States
		{
			get
			{
				if (mStates == null) {
					mStates = new Dictionary<string, AnimationState>();
					for (int i = 0; i < mClipNames.Count; i++) { NewState(mClipNames[i], mClipLengths[i]).mClip = i < mClips.Count ? mClips[i] : null; }
				}
				return mStates;
			}
		}

		private AnimationState NewState(string name, float length)
		{
			AnimationState s = new AnimationState { name = name, length = length };
			mStates[name] = s;
			return s;
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return States.TryGetValue(name, out s) ? s : NewState(name, PLACEHOLDER_LENGTH);
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			mClipNames.Add(newName);
			mClipLengths.Add(clip.length);
			mClips.Add(clip);
			if (mStates != null) { NewState(newName, clip.length).mClip = clip; }
		}

		public bool isPlaying { get { return States.Values.Any(s => s.mPlaying); } }
		public bool IsPlaying(string name) { AnimationState s; return name != null && States.TryGetValue(name, out s) && s.mPlaying; }

		public bool Play() { return mClipNames.Count > 0 ? Play(mClipNames[0]) : false; }

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			foreach (AnimationState other in States.Values) {
				if (other != s && other.layer == s.layer) { other.mPlaying = false; other.enabled = false; }
			}
			s.time = 0f;
			s.enabled = true;
			s.mPlaying = true;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }

		public void Stop()
		{
			foreach (AnimationState s in States.Values) { s.mPlaying = false; s.enabled = false; s.time = 0f; }
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in States.Values.ToArray()) {
				if (!s.mPlaying) { continue; }
				s.time += dt * s.speed;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : mWrapMode;
				if (s.time < s.length || mode == WrapMode.ClampForever) { Sample(s, s.time); continue; }
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong) {
					s.time = s.length > 0f ? s.time % s.length : 0f;
					Sample(s, s.time);
				} else {
					Sample(s, s.length);
					s.mPlaying = false;
					s.enabled = false;
					s.time = 0f;
				}
			}
		}

		private void Sample(AnimationState s, float t)
		{
			if (s.mClip == null || s.mClip.localScale == null) { return; }
			Vector3 from = s.mClip.localScale[0], to = s.mClip.localScale[s.mClip.localScale.Length - 1];
			transform.localScale = from + (to - from) * (s.length > 0f ? Mathf.Clamp(t / s.length, 0f, 1f) : 1f);
		}

		public IEnumerator GetEnumerator() { return States.Values.ToArray().GetEnumerator(); }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		internal bool mPlaying;
		public bool isPlaying { get { return mPlaying; } }
		public void Play() { mPlaying = true; }
		public void Pause() { mPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1f;
	}
}
