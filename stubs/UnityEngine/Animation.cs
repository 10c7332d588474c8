// Stand-in of the Unity engine API (Animation, AnimationState, AnimationClip) for running the game
// without Unity. Nothing moves: states keep their time, speed and wrap mode, and time runs on the
// scaled game clock while a state plays. Clips are blank placeholders: a state asked for by name is
// there with an empty clip (length 0).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; internal set; }
		public WrapMode wrapMode;
		public AnimationClip() { }
	}

	public class AnimationState
	{
		internal Animation owner;
		float timeAt, stamp, speedValue = 1f;
		bool enabledValue;
		public AnimationClip clip { get; internal set; }
		public string name;
		public float weight = 1f;
		public int layer;
		public WrapMode wrapMode;

		float Now { get { return Time.time; } }
		public bool enabled
		{
			get { return enabledValue; }
			set { if (value == enabledValue) return; timeAt = time; stamp = Now; enabledValue = value; }
		}
		public float time
		{
			get { return enabledValue ? timeAt + (Now - stamp) * speedValue : timeAt; }
			set { timeAt = value; stamp = Now; }
		}
		public float speed { get { return speedValue; } set { timeAt = time; stamp = Now; speedValue = value; } }
		public float length { get { return clip == null ? 0f : clip.length; } }

		WrapMode Wrap { get { return wrapMode != WrapMode.Default ? wrapMode : owner != null && owner.wrapMode != WrapMode.Default ? owner.wrapMode : clip != null ? clip.wrapMode : WrapMode.Default; } }
		/// <summary>Enabled and, for a clip that plays once, not yet past its end.</summary>
		internal bool Running
		{
			get
			{
				if (!enabledValue) return false;
				WrapMode w = Wrap;
				if (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) return true;
				float t = time;
				return speedValue >= 0f ? t <= length : t >= 0f;
			}
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> statesValue = new List<AnimationState>();
		// A cloned component starts with copies of its original's states.
		List<AnimationState> states
		{
			get
			{
				if (statesValue.Count > 0 && statesValue[0].owner != this)
				{
					List<AnimationState> copies = new List<AnimationState>();
					foreach (AnimationState s in statesValue)
						copies.Add(new AnimationState { owner = this, name = s.name, clip = s.clip, weight = s.weight, layer = s.layer, wrapMode = s.wrapMode, speed = s.speed, time = s.time, enabled = s.enabled });
					statesValue = copies;
				}
				return statesValue;
			}
		}
		public AnimationClip clip;
		public WrapMode wrapMode;

		AnimationState State(string name, AnimationClip c)
		{
			foreach (AnimationState s in states) if (s.name == name) { if (c != null) s.clip = c; return s; }
			if (c == null) c = new AnimationClip { name = name };
			AnimationState state = new AnimationState { owner = this, name = name, clip = c };
			states.Add(state);
			return state;
		}

		public AnimationState this[string name] { get { return name == null ? null : State(name, null); } }
		public bool isPlaying { get { foreach (AnimationState s in states) if (s.Running) return true; return false; } }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			if (animation == null) return false;
			AnimationState state = State(animation, clip != null && clip.name == animation ? clip : null);
			foreach (AnimationState s in states) if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) { s.enabled = false; s.time = 0f; }
			if (!state.Running) { state.enabled = false; state.time = state.speed < 0f ? state.length : 0f; }
			state.weight = 1f;
			state.enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; } }
	}
}
