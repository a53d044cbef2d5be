/*
 * Spine keyframe timeline that drives one bone's rotation. frames holds a time and angle pair per
 * keyframe, filled by SetFrame and expected sorted by time. Apply finds the pair around the given
 * time and eases between them with the inherited curve. It then moves bone.rotation toward the
 * setup rotation plus the keyed angle, blended by alpha. Every angle difference is wrapped into
 * [-180, 180], so bones turn the short way.
 */
namespace Spine {
	public class RotateTimeline : CurveTimeline {
		/// <summary>
		/// Offsets from the binarySearch result: -2 reaches the previous key's time, +1 this key's
		/// angle.
		/// </summary>
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			frames = new float[frameCount << 1];
		}

		public int BoneIndex {
			get { return boneIndex; }
			set { boneIndex = value; }
		}

		public float[] Frames {
			get { return frames; }
			set { frames = value; }
		}

		/** Sets the time and angle of the specified keyframe. */
		public void SetFrame (int frameIndex, float time, float angle) {
			// Pairs are interleaved; keyframe 3 stores time at 6 and angle at 7.
			frameIndex *= 2;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = angle;
		}

		public override void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];

			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// Keyed angles are relative to the setup pose, so the target is bone.data.rotation
				// plus the last angle.
				float diff = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				// Wrap to the shortest turn: a diff of 270 becomes -90.
				while (diff > 180)
					diff -= 360;
				while (diff < -180)
					diff += 360;
				// alpha 1 lands on the target, 0 leaves the bone unchanged, and values between
				// mix.
				bone.rotation += diff * alpha;
			} else {
				// Interpolate between the previous frame and the current frame.
				int frameIndex = Animation.binarySearch(frames, time, 2);
				// frameIndex is the time slot of the key after time, so frameIndex - 1 is the
				// previous key's angle.
				float prevRotation = frames[frameIndex - 1];
				float frameTime = frames[frameIndex];
				// Equals (time - prev) / (next - prev); keys at 1 and 2 with time 1.25 give 0.25.
				float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
				// Clamped to [0, 1]; frameIndex 4 is keyframe 2, so the curve of keyframe 1 is
				// used.
				percent = GetCurvePercent((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

				// Shortest path between keys: 350 to 10 gives 20, not -340.
				float diff = frames[frameIndex + FRAME_VALUE] - prevRotation;
				while (diff > 180)
					diff -= 360;
				while (diff < -180)
					diff += 360;
				// Interpolated target relative to the setup pose, rewrapped as the change needed
				// from the current rotation.
				diff = bone.data.rotation + (prevRotation + diff * percent) - bone.rotation;
				while (diff > 180)
					diff -= 360;
				while (diff < -180)
					diff += 360;
				bone.rotation += diff * alpha;
			}
		}
	}
}
