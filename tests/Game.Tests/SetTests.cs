/*
 * Checks the index sets behind episodes and levels. EpisodeSet covers 1 to 20 with cyclic steps,
 * Array1 rejects indexes outside its set, LevelSet splits into episode and sublevel, and the near
 * checks tell straight neighbours from diagonal ones.
 */
using System;
using GameLogic;
using Xunit;

namespace Game.Tests
{
	public class SetTests
	{
		[Fact]
		public void EpisodeSetHoldsTwentyEpisodesFromOne()
		{
			var set = new EpisodeSet();

			Assert.False(set.InRange(0));
			Assert.True(set.InRange(1));
			Assert.True(set.InRange(20));
			Assert.False(set.InRange(21));
			Assert.Throws<Exception>(() => set.GetInternalIndex(21));
			// Cyclic steps wrap both ways: past 20 comes 1, before 1 comes 20, and Mod maps 23 to
			// 3.
			Assert.Equal(set.MinIndex, set.PlusCyclic(set.MaxIndex, 1));
			Assert.Equal(set.MaxIndex, set.PlusCyclic(set.MinIndex, -1));
			Assert.Equal(new Index1<EpisodeSet>(3), set.Mod(new Index1<EpisodeSet>(23)));
		}

		[Fact]
		public void ArrayRefusesIndexOutOfItsSet()
		{
			var array = new Array1<EpisodeSet, int>(new EpisodeSet());
			array[new Index1<EpisodeSet>(20)] = 7;

			Assert.Equal(7, array.Get(new Index1<EpisodeSet>(20)));
			Assert.Throws<Exception>(() => array.Get(new Index1<EpisodeSet>(0)));
			Assert.Throws<Exception>(() => array.Set(new Index1<EpisodeSet>(21), 1));
		}

		[Fact]
		public void LevelSetSplitsIntoEpisodeAndSublevel()
		{
			var level = new Index2<LevelSet>(3, 8);

			// 160 levels are 20 episodes of 8 sublevels, which is why 3.9 falls outside the set.
			Assert.Equal(160, SetInfoHelper.LevelSet.Count);
			Assert.True(SetInfoHelper.LevelSet.InRange(level));
			Assert.False(SetInfoHelper.LevelSet.InRange(new Index2<LevelSet>(3, 9)));
			Assert.Equal(3, level.GetEpisodeIndex().Value);
			Assert.Equal(8, level.GetSublevelIndex().Value);
		}

		[Fact]
		public void NearMeansOneStepAcrossOrDiagonal()
		{
			var index = new Index2<LevelSet>(2, 2);

			// (2, 3) differs by one in a single coordinate; (3, 3) differs in both, so it counts
			// only as diagonal.
			Assert.True(index.IsNear(new Index2<LevelSet>(2, 3)));
			Assert.False(index.IsNear(new Index2<LevelSet>(3, 3)));
			Assert.True(index.IsNearDiagonal(new Index2<LevelSet>(3, 3)));
			Assert.False(index.IsNearDiagonal(new Index2<LevelSet>(2, 3)));
		}
	}
}
