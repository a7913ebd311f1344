// Stand-in for UnityEngine.Animation, AnimationState, AnimationClip, WrapMode and AnimationBlendMode: legacy
// animation as state only. Play, CrossFade and the queue set each clip's state (enabled, weight, time); the host's
// HostTick advances time, weight fades, ends Once clips and starts queued ones. Nothing is posed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}

	public sealed class AnimationClip : Object
	{
		float clipLength;

		// For the host: Unity takes a clip's length from its curves, which the stand-in does not hold.
		public AnimationClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length { get { return clipLength; } }
	}

	public sealed class AnimationState
	{
		internal bool fading;
		internal float fadeTarget;
		internal float fadeRate;
		internal bool stopAfterFade;

		public string name;
		public bool enabled;
		public float weight;
		public float time;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		public AnimationClip clip { get; internal set; }

		public float length { get { return clip != null ? clip.length : 0f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		// Queued clip names with their fade length (negative: start with Play).
		List<KeyValuePair<string, float>> queue = new List<KeyValuePair<string, float>>();
		WrapMode mode;

		public AnimationClip clip;
		public bool playAutomatically = true;
		public bool animatePhysics;

		// Setting it sets every clip's wrap mode.
		public WrapMode wrapMode
		{
			get { return mode; }
			set
			{
				mode = value;
				foreach (AnimationState s in states) s.wrapMode = value;
			}
		}

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.name = newName;
				s.wrapMode = mode;
				states.Add(s);
			}
			s.clip = clip;
		}

		// Plays the default clip.
		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = states.Find(x => x.clip == clip);
			if (s == null)
			{
				AddClip(clip, clip.name);
				s = this[clip.name];
			}
			return Play(s.name);
		}

		// Starts the clip at full weight (without rewinding it if it is playing) and stops the others on its layer.
		public bool Play(string animation)
		{
			AnimationState s = Named(animation);
			if (s == null) return false;
			foreach (AnimationState o in states)
				if (o != s && o.layer == s.layer && o.enabled) Halt(o);
			s.enabled = true;
			s.weight = 1f;
			s.fading = false;
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		// Fades the clip in and the others on its layer out (then stops them) over fadeLength seconds.
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = Named(animation);
			if (s == null) return;
			if (fadeLength <= 0f)
			{
				Play(animation);
				return;
			}
			foreach (AnimationState o in states)
				if (o != s && o.layer == s.layer && o.enabled) Fade(o, 0f, fadeLength, true);
			if (!s.enabled)
			{
				s.enabled = true;
				s.weight = 0f;
			}
			Fade(s, 1f, fadeLength, false);
		}

		// A queued clip starts once nothing else plays on its layer.
		public AnimationState PlayQueued(string animation)
		{
			return Enqueue(animation, -1f);
		}

		public AnimationState CrossFadeQueued(string animation)
		{
			return Enqueue(animation, 0.3f);
		}

		// Stops (and rewinds) every clip and drops the queue.
		public void Stop()
		{
			foreach (AnimationState s in states) Halt(s);
			queue.Clear();
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			Halt(s);
			queue.RemoveAll(q => q.Key == name);
		}

		// Called by the host once a frame with the frame's game time.
		internal void HostTick(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.fading)
				{
					float step = s.fadeRate * dt;
					s.weight = Mathf.Abs(s.fadeTarget - s.weight) <= step ? s.fadeTarget : s.weight + (s.fadeTarget > s.weight ? step : -step);
					if (s.weight == s.fadeTarget)
					{
						s.fading = false;
						if (s.stopAfterFade)
						{
							Halt(s);
							continue;
						}
					}
				}
				if ((s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once) && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)) Halt(s);
			}
			foreach (KeyValuePair<string, float> q in queue.ToArray())
			{
				AnimationState s = this[q.Key];
				if (s != null && states.Exists(o => o.enabled && o.layer == s.layer)) continue;
				queue.Remove(q);
				if (s == null) continue;
				if (q.Value < 0f) Play(q.Key);
				else CrossFade(q.Key, q.Value);
			}
		}

		AnimationState Enqueue(string animation, float fadeLength)
		{
			AnimationState s = Named(animation);
			if (s != null) queue.Add(new KeyValuePair<string, float>(animation, fadeLength));
			return s;
		}

		AnimationState Named(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return s;
		}

		static void Fade(AnimationState s, float target, float fadeLength, bool stop)
		{
			s.fading = true;
			s.fadeTarget = target;
			s.fadeRate = 1f / fadeLength;
			s.stopAfterFade = stop;
		}

		static void Halt(AnimationState s)
		{
			s.enabled = false;
			s.time = 0f;
			s.fading = false;
		}
	}
}
