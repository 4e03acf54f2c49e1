/*
 * Tests for the value types that ease toward a target, each driven by a fixed frame step and
 * checked for when its move ends and what it reports along the way.
 */
using UnityEngine;
using Utils;
using Xunit;

namespace Game.Tests
{
	public class MoveableTests
	{
		/// <summary>
		/// Fixed step of 1/32 s handed to every OnUpdate, so frame counts turn into time: 16 frames
		/// make exactly 0.5 s.
		/// </summary>
		const float Frame = 1f / 32f;

		[Fact]
		public void MoveableVector3ReachesTargetInConstTime()
		{
			var position = new MoveableVector3();
			var target = new Vector3(10f, -4f, 2f);
			var status = position.MoveWithConstTime(target, 2f, Helper.Slow);

			// Fifteen frames (about 0.47 s) must leave the move unfinished and short of the
			// target. The sixteenth brings fed time to 0.5 s, and the status must then end and the
			// position sit exactly on the target.
			for (var i = 0; i < 15; i++)
				position.OnUpdate(Frame);
			Assert.False(status.Ended);
			Assert.NotEqual(target, position.Current);

			position.OnUpdate(Frame);
			Assert.True(status.Ended);
			Assert.Equal(target, position.Current);
		}

		[Fact]
		public void SkipSnapsAtOnce()
		{
			var value = new MoveableFloat(0f);
			var status = value.MoveToWithConstTime(5f, 1f, Helper.Trivial, MoveableProcessType.Skip);

			Assert.True(status.Ended);
			Assert.Equal(5f, value.Current);
		}

		[Fact]
		public void MoveableBoolFadesAndReportsReachingOne()
		{
			var visible = new MoveableBool(false);
			visible.SetSpeed(3f);
			visible.Set(true);
			Assert.True(visible.ValueBool);
			Assert.True(visible.IsZero());

			var becameOne = 0;
			for (var i = 0; i < 12; i++)
			{
				visible.OnUpdate(Frame);
				// The test expects BecomeTrue to fire exactly once in 12 polled frames.
				if (visible.IsOneVersion.BecomeTrue())
					becameOne++;
			}
			Assert.True(visible.IsOne());
			Assert.Equal(1, becameOne);
		}

		[Fact]
		public void SimpleAnimatorFinishesOnce()
		{
			var animator = new SimpleAnimator(0.1f);
			animator.Start();

			var finished = 0;
			for (var i = 0; i < 10; i++)
			{
				animator.OnUpdate(Frame);
				// With a 0.1 s length, about 3.2 frames of 1/32 s, most of the ten updates come
				// after the end, yet Finished must be true on only one of them.
				if (animator.Finished)
					finished++;
			}
			Assert.Equal(1, finished);
			Assert.False(animator.InProgress);
			Assert.Equal(1f, animator.Progress);
		}
	}
}
