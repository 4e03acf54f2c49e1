/*
 * Logic tests for the ten puzzle progress types, run without scene objects. Each type is built
 * from start settings with a fixed-seed Random and initialised. It is then either solved through
 * its own public moves, checked on single allowed or refused moves, or, for the memory puzzle,
 * checked on pair opening. The layout field Array and the method IsComplete are reached by
 * reflection, and the selection-based puzzles are driven through dynamic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using GameLogic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PuzzleTests
	{
		/// <summary>
		/// Level 1.8 is used for every puzzle; Hole names the single hole of puzzle 4.
		/// </summary>
		static readonly Index2<LevelSet> Level = new Index2<LevelSet>(1, 8);
		static readonly Index1<HoleSetInfo> Hole = new Index1<HoleSetInfo>(0);
		/// <summary>
		/// Real and Right turn a cell number 0..8 on the 3x3 board into (row, column), for example
		/// 5 gives (1, 2); At turns a real coordinate back into that number.
		/// </summary>
		static Index2<RealCoord> Real(int i) => new Index2<RealCoord>(i / 3, i % 3);
		static Index2<RightCoord> Right(int i) => new Index2<RightCoord>(i / 3, i % 3);
		static int At(Index2<RealCoord> c) => c.Value1 * 3 + c.Value2;

		/// <summary>
		/// A 3x3 table of the given type, except type 2, which gets 4 columns so its 12 tiles hold
		/// 6 images matched in pairs.
		/// </summary>
		static PuzzleStartSettings Settings(int type) => PuzzleHelper.GetPuzzleStartSetting(new PuzzleTable { PuzzleType = (PuzzleType)type, Row = 3, Column = type == 2 ? 4 : 3, Puzzle2ImageCount = 6, Puzzle2MatchCount = 2, Puzzle4HoleCount = 1 }, Level);

		static IPuzzleProgress New(PuzzleStartSettings settings)
		{
			// Seed 1 makes every run start from the same layout.
			var random = new System.Random(1);
			IPuzzleProgress progress = settings switch
			{
				Puzzle1PuzzleStartSettings s => new Puzzle1Progress(s, null, null, random),
				Puzzle2PuzzleStartSettings s => new Puzzle2Progress(s, null, null, random),
				Puzzle3PuzzleStartSettings s => new Puzzle3Progress(s, null, null, random),
				Puzzle4PuzzleStartSettings s => new Puzzle4Progress(s, null, null, random),
				Puzzle5PuzzleStartSettings s => new Puzzle5Progress(s, null, null, random),
				Puzzle6PuzzleStartSettings s => new Puzzle6Progress(s, null, null, random),
				Puzzle7StartSettings s => new Puzzle7Progress(s, null, null, random),
				Puzzle8StartSettings s => new Puzzle8Progress(s, null, null, random),
				Puzzle9StartSettings s => new Puzzle9Progress(s, null, null, random),
				Puzzle10StartSettings s => new Puzzle10Progress(s, null, null, random),
				_ => throw new ArgumentException(),
			};
			// Init runs before the progress is returned; the tests rely on it leaving the puzzle
			// unsolved.
			progress.Init();
			return progress;
		}

		/// <summary>
		/// Reads the field Array, which maps each right cell to the real cell its tile is on. The
		/// identity mapping counts as solved, as the move-rule test relies on.
		/// </summary>
		static IArray<Index2<RightCoord>, Index2<RealCoord>> Positions(IPuzzleProgress p) => (IArray<Index2<RightCoord>, Index2<RealCoord>>)p.GetType().GetField("Array").GetValue(p);

		static bool IsComplete(IPuzzleProgress p) => (bool)p.GetType().GetMethod("IsComplete").Invoke(p, null);

		// Breadth-first search through the puzzle's own moves from its shuffle to the solved picture, then the found moves are played again.
		static void SolveBySearch(IPuzzleProgress p, int moveCount, Action<int> move, Action sync = null)
		{
			var array = Positions(p);
			var keys = array.TraverseIndex().ToList();
			// Packs the board into a base-16 number, one digit row*4 + column per cell, so nine
			// cells take nine hex digits and fit in a long; for example (0, 1) adds digit 1 and
			// (2, 2) adds digit 10.
			long Key() => keys.Aggregate(0L, (n, k) => n * 16 + array.Get(k).Value1 * 4 + array.Get(k).Value2);
			// Unpacks from the last key back, since the last key holds the lowest digit. The sync
			// step then lets the caller rebuild state kept outside Array.
			void Load(long key) { for (var i = keys.Count - 1; i >= 0; i--, key /= 16) array.Set(keys[i], new Index2<RealCoord>((int)(key % 16) / 4, (int)(key % 4))); sync?.Invoke(); }
			var start = Key();
			// Maps each seen key to its parent key and the move index that reached it; the start's
			// (-1, -1) marks where the walk back stops.
			var from = new Dictionary<long, (long, int)> { [start] = (-1, -1) };
			var queue = new Queue<long>(new[] { start });
			var goal = -1L;
			// The loop exits only on reaching the goal; if it is never reached, Dequeue eventually
			// throws on an empty queue.
			while (goal < 0)
			{
				var key = queue.Dequeue();
				// Each move is tried on a freshly loaded parent, because a move changes the board
				// in place. A move that changes nothing yields a seen key and is dropped.
				for (var i = 0; i < moveCount && goal < 0; i++)
				{
					Load(key);
					move(i);
					if (from.TryAdd(Key(), (key, i)))
					{
						queue.Enqueue(Key());
						goal = IsComplete(p) ? Key() : -1;
					}
				}
			}
			var path = new List<int>();
			for (var key = goal; key != start; key = from[key].Item1)
				path.Insert(0, from[key].Item2);
			// Init resets the progress and the shuffled start is loaded again, so the final state
			// comes from the recorded moves played in order.
			p.Init();
			Load(start);
			foreach (var i in path)
				move(i);
		}

		[Theory]
		[InlineData(1)][InlineData(2)][InlineData(3)][InlineData(4)][InlineData(5)][InlineData(6)][InlineData(7)][InlineData(8)][InlineData(9)][InlineData(10)]
		public void ShuffledPuzzleIsSolvedThroughItsOwnMoves(int type)
		{
			var p = New(type == 4 ? new Puzzle4PuzzleStartSettings(1, 10, 3, 3, Level) : type == 5 ? new Puzzle5PuzzleStartSettings(1, 3, 3, Level) : Settings(type));
			Assert.False(IsComplete(p));
			switch (p)
			{
				case Puzzle2Progress p2:
					// Sorting by image value opens the two tiles of each image back to back.
					foreach (var tile in p2.SetInfo.OrderBy(t => p2.Array[t].Value).ToList())
						p2.Open(tile);
					break;
				case Puzzle3Progress p3:
					foreach (var tile in p3.SetInfo)
						while (p3.Array[tile] != 0)
							p3.Rotate(tile);
					break;
				case Puzzle4Progress p4:
					// Near(i) is the cell one step from the hole in direction i, with i from 0 to
					// 3.
					Index2<RealCoord> Near(int i) => p4.HoleArray[Hole].Plus(new Index1<DirectionSet>(i).ToDelta<RealCoord>());
					// The sync step puts the hole back on the cell where Right(8)'s tile sits,
					// since Load rewrites only Array.
					SolveBySearch(p4, 4, i => { if (p4.SetInfoReal.InRange(Near(i)) && p4.CanMove(Near(i), p4.HoleArray[Hole])) p4.Move(Near(i), p4.HoleArray[Hole]); }, () => p4.HoleArray[Hole] = p4.Array[Right(8)]);
					break;
				case Puzzle5Progress p5:
					// Twelve moves: i % 3 picks cell 0, 4 or 8, i % 6 < 3 picks horizontal over
					// vertical, and i < 6 picks +1 over -1. For example, i = 7 drags cell 4
					// horizontally by -1 column.
					SolveBySearch(p5, 12, i => p5.Move(Real(i % 3 * 4), i % 6 < 3 ? Puzzle5Progress.DragDirectionType.Horisontal : Puzzle5Progress.DragDirectionType.Vertical,
						i % 6 < 3 ? new IndexDelta2<RealCoord>(0, i < 6 ? 1 : -1) : new IndexDelta2<RealCoord>(i < 6 ? 1 : -1, 0), Vector3.zero));
					break;
				case Puzzle6Progress p6:
					// Columns, then rows, are shifted by -1 until each order value equals its own
					// index.
					for (var c = 0; c < 3; c++)
						while (p6.ColumnArray[new Index1<RightColumn>(c)].Value > c)
							p6.ShiftColumn(p6.GetColumnList(Right(c)).ToList(), -1);
					for (var r = 0; r < 3; r++)
						while (p6.RowArray[new Index1<RightRow>(r)].Value > r)
							p6.ShiftRow(p6.GetRowList(Right(r * 3)).ToList(), -1);
					p6.DetachRow(new List<Index1<RightRow>>());
					break;
				case Puzzle7Progress p7:
					for (var target = 0; target < 9; target++)
						for (int at; (at = At(p7.Array[Right(target)])) != target;)
							p7.Move(Real(at), Real(at % 3 != target % 3 ? at + Math.Sign(target % 3 - at % 3) : at - 3));
					break;
				case Puzzle1Progress or Puzzle8Progress:
					dynamic swap = p;
					for (var target = 0; target < 9; target++)
						foreach (var to in new[] { At(Positions(p).Get(Right(target))) / 3 * 3 + target % 3, target })
						{
							var other = Positions(p).FindIndex(c => At(c) == to).Value;
							if (swap.Select(Right(target)) != null && swap.CanMove(other))
								swap.Move(other);
						}
					break;
				case Puzzle9Progress p9:
					// 81 moves: every from-to pair of the nine cells, played only where CanMove
					// allows.
					SolveBySearch(p9, 81, i => { if (p9.CanMove(Real(i / 9), Real(i % 9))) p9.Move(Real(i / 9), Real(i % 9)); });
					break;
				case Puzzle10Progress p10:
					// 18 moves: one of the six tiles on Right(3) to Right(8), let go over one of
					// three columns.
					SolveBySearch(p10, 18, i => { p10.StartDrag(Right(3 + i / 3)); p10.EndDrag(new Index1<RealColumn>(i % 3)); });
					break;
			}
			Assert.Equal(PuzzleStateType.GameplayCompleted, p.State);
		}

		/// <summary>
		/// Each row gives the type, two cells a and b, and whether moving a to b is allowed from
		/// the solved board. For type 6, a and b are column positions and b - a is the shift, so
		/// (0, 1) shifts column 0 by +1.
		/// </summary>
		[Theory]
		[InlineData(1, 0, 8, true)]
		[InlineData(4, 5, 8, true)][InlineData(4, 7, 8, true)][InlineData(4, 4, 8, false)][InlineData(4, 8, 5, false)][InlineData(4, 2, 5, false)]
		[InlineData(6, 0, 1, true)][InlineData(6, 2, 1, true)][InlineData(6, 0, -1, false)][InlineData(6, 2, 3, false)]
		[InlineData(7, 4, 5, true)][InlineData(7, 4, 1, true)][InlineData(7, 4, 8, false)][InlineData(7, 2, 3, false)]
		[InlineData(8, 0, 6, true)][InlineData(8, 4, 3, true)][InlineData(8, 2, 3, false)][InlineData(8, 0, 4, false)]
		[InlineData(9, 4, 8, true)][InlineData(9, 5, 1, true)][InlineData(9, 4, 5, false)][InlineData(9, 2, 3, false)]
		public void MovesFollowTheRulesAndAMoveTakenBackShowsTheWin(int type, int a, int b, bool allowed)
		{
			var p = New(Settings(type));
			Func<int, int, bool> can;
			Action<int, int> move;
			if (p is Puzzle6Progress p6)
			{
				// Puzzle 6 keeps column and row orders instead of Array, and both are set to
				// identity here.
				foreach (var c in p6.ColumnArray.TraverseIndex())
					p6.ColumnArray[c] = c.ToOtherIndex<RealColumn>();
				foreach (var r in p6.RowArray.TraverseIndex())
					p6.RowArray[r] = r.ToOtherIndex<RealRow>();
				List<Index1<RightColumn>> ColumnAt(int x) => new List<Index1<RightColumn>> { p6.ColumnArray.FindIndex(c => c.Value == x).Value };
				can = (x, y) => p6.CanShiftColumn(ColumnAt(x), y - x);
				// Each move shifts the one column, then detaches it.
				move = (x, y) => { var column = ColumnAt(x); p6.ShiftColumn(column, y - x); p6.DetachColumn(column); };
			}
			else
			{
				var array = Positions(p);
				foreach (var k in array.TraverseIndex())
					array.Set(k, k.ToOtherIndex<RealCoord>());
				if (p is Puzzle4Progress p4)
					p4.HoleArray[Hole] = Real(8);
				dynamic d = p;
				var bySelection = p is Puzzle1Progress || p is Puzzle8Progress;
				// Puzzles 1 and 8 move by selecting the tile on Right(x) and then a target
				// Right(y); the others take both cells as real coordinates.
				can = (x, y) => bySelection ? d.Select(Right(x)) != null && d.CanMove(Right(y)) : d.CanMove(Real(x), Real(y));
				move = (x, y) => { if (bySelection) { d.Select(Right(x)); d.Move(Right(y)); } else d.Move(Real(x), Real(y)); };
			}
			Assert.Equal(allowed, can(a, b));
			if (!allowed)
				return;
			move(a, b);
			// One move leaves the board unsolved; the reverse move restores identity and must set
			// GameplayCompleted.
			Assert.Equal(PuzzleStateType.Gameplay, p.State);
			move(b, a);
			Assert.Equal(PuzzleStateType.GameplayCompleted, p.State);
		}

		[Fact]
		public void MemoryTilesOpenInPairsAMismatchClosesThemAndAMatchStaysSolved()
		{
			var p = (Puzzle2Progress)New(Settings(2));
			List<Index2<RightCoord>> ByImage() => p.SetInfo.OrderBy(t => p.Array[t].Value).ToList();
			var tiles = ByImage();
			// The twelve tiles must fall into six images of exactly two each.
			Assert.Equal(new[] { 2, 2, 2, 2, 2, 2 }, tiles.GroupBy(t => p.Array[t].Value).Select(g => g.Count()));
			p.Open(tiles[0]);
			Assert.False(p.CanOpen(tiles[0]));
			// Sorted by image, tiles 0 and 2 differ, so this pair is a mismatch: both become
			// openable again and neither is solved.
			p.Open(tiles[2]);
			Assert.True(p.CanOpen(tiles[0]) && p.CanOpen(tiles[2]) && !p.Solved[tiles[0]]);
			p.Open(tiles[1]);
			p.Restart();
			Assert.True(p.CanOpen(tiles[1]));
			// After tiles[1] was opened and Restart ran, the list is rebuilt from the current
			// layout.
			tiles = ByImage();
			p.Open(tiles[0]);
			p.Open(tiles[1]);
			// Tiles 0 and 1 share an image, so both stay solved and cannot be opened, while five
			// pairs keep the state at Gameplay.
			Assert.True(p.Solved[tiles[0]] && p.Solved[tiles[1]] && !p.CanOpen(tiles[0]));
			Assert.Equal(PuzzleStateType.Gameplay, p.State);
		}
	}
}
