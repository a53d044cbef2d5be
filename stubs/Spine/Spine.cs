// Stand-in for the Spine runtime (not Esoteric Software's code), written from this project's callers:
// SkeletonAnimation plays the animations (name, duration) that the scene gives it, SkeletonUtilityBone
// has its mode, and the core types do what src/Spine/RotateTimeline.cs relies on.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public Spine.AnimationState state = new Spine.AnimationState();
}

public class SkeletonUtilityBone : MonoBehaviour
{
	public enum Mode { Follow, Override }

	public Mode mode;
}

namespace Spine
{
	public class AnimationState
	{
		/// <summary>The animations of the skeleton's data.</summary>
		public readonly List<Animation> animations = new List<Animation>();
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			Animation animation = animations.Find(a => a.name == animationName);
			if (animation == null) throw new ArgumentException("Animation not found: " + animationName);
			return tracks[trackIndex] = new TrackEntry { animation = animation };
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
		}
	}

	public class TrackEntry
	{
		public Animation animation;
	}

	public class Animation
	{
		public readonly string name;
		public readonly float duration;

		public Animation(string name, float duration)
		{
			this.name = name;
			this.duration = duration;
		}

		/// <summary>The index of the first key, in keys of step values whose first is the time, whose time is past target.</summary>
		public static int binarySearch(float[] values, float target, int step)
		{
			int low = 1, high = values.Length / step - 1;
			while (low < high)
			{
				int middle = (low + high) / 2;
				if (values[middle * step] > target) high = middle;
				else low = middle + 1;
			}
			return low * step;
		}
	}

	public abstract class CurveTimeline
	{
		protected CurveTimeline(int frameCount) { }

		public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);

		/// <summary>Linear: no curve is ever set, so the percent stays as it is.</summary>
		public float GetCurvePercent(int frameIndex, float percent) { return percent; }
	}

	public class ExposedList<T>
	{
		public T[] Items = new T[0];
	}

	public class Skeleton
	{
		public ExposedList<Bone> bones = new ExposedList<Bone>();
	}

	public class BoneData
	{
		public float rotation;
	}

	public class Bone
	{
		public BoneData data = new BoneData();
		public float rotation;
	}

	public class Event { }
}
