// Stand-in for the Spine runtime (Spine, Spine.Unity) in its older callback form: no skeleton data
// or rendering. Every animation lasts AnimationState.Duration of game time, counted in
// SkeletonAnimation.Update through Time.deltaTime; a looping one fires Complete each cycle, a
// non-looping one fires Complete once at its end and holds; a queued one starts after its delay.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[4];
		public int Count;
		internal void Set(int index, T item)
		{
			if (index >= Items.Length) Array.Resize(ref Items, Math.Max(index + 1, Items.Length * 2));
			Items[index] = item;
			Count = Math.Max(Count, index + 1);
		}
	}

	public class Event
	{
		public Event(string name) { Name = name; }
		public string Name { get; private set; }
		public override string ToString() { return Name; }
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal float delay;
		public string Animation { get; internal set; }
		public bool Loop { get; internal set; }
		public float Time { get; internal set; }
		public override string ToString() { return Animation; }
	}

	public class AnimationState
	{
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		/// <summary>The length of every animation, in seconds (no skeleton data here).</summary>
		public static float Duration = 0.5f;
		public event CompleteDelegate Complete;
		public event EventDelegate Event;
		public float TimeScale { get; set; } = 1f;
		public ExposedList<TrackEntry> Tracks { get; } = new ExposedList<TrackEntry>();

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex < Tracks.Count ? Tracks.Items[trackIndex] : null; }
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var e = new TrackEntry { Animation = animationName, Loop = loop };
			Tracks.Set(trackIndex, e);
			return e;
		}
		/// <summary>Queues after the last entry on the track; a delay of 0 or less starts it when that entry's animation ends.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var last = GetCurrent(trackIndex);
			if (last == null) return SetAnimation(trackIndex, animationName, loop);
			while (last.next != null) last = last.next;
			return last.next = new TrackEntry { Animation = animationName, Loop = loop, delay = delay > 0 ? delay : Duration };
		}
		public void ClearTrack(int trackIndex) { if (trackIndex < Tracks.Count) Tracks.Items[trackIndex] = null; }

		static int Cycles(float time) { return (int)(time / Duration + 1e-3f); }
		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < Tracks.Count; i++)
			{
				var e = Tracks.Items[i];
				if (e == null) continue;
				float last = e.Time;
				e.Time += delta;
				int was = Cycles(last), now = Cycles(e.Time);
				if (now > was && (e.Loop || was == 0)) Complete?.Invoke(this, i, now);
				if (Tracks.Items[i] == e && e.next != null && e.Time >= e.next.delay - 1e-4f)
				{
					e.next.Time = e.Time - e.next.delay;
					Tracks.Items[i] = e.next;
				}
			}
		}
	}

	public class Skin
	{
		public Skin(string name) { Name = name; }
		public string Name { get; private set; }
	}

	public class Skeleton
	{
		public Skin Skin { get; private set; }
		public void SetSkin(string skinName) { Skin = new Skin(skinName); }
		public void SetToSetupPose() { }
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public float timeScale = 1f;
		public Skeleton skeleton { get; } = new Skeleton();
		public Spine.AnimationState state { get; } = new Spine.AnimationState();
		public Spine.AnimationState AnimationState { get { return state; } }
		/// <summary>The animation playing on track 0.</summary>
		public string AnimationName { get { var e = state.GetCurrent(0); return e == null ? null : e.Animation; } }
		void Update() { state.Update(Time.deltaTime * timeScale); }
	}
}
