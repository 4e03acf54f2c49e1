/*
 * Base description of an FX step: a group tag plus the processes it must start after. FxController
 * turns that list into dependencies between renders.
 */
using System.Collections.Generic;

namespace GameLogic
{
	public abstract class FxProcess
	{
		public readonly GroupType Group;
		private readonly List<FxProcess> FxProcessList = new List<FxProcess>();

		protected FxProcess(GroupType group)
		{
			Group = group;
		}

		/// <summary>
		/// By default a process never replaces an already queued one. Subclasses opt in by
		/// overriding this.
		/// </summary>
		public virtual bool IsStackable(FxProcess other)
		{
			return false;
		}

		public void StartAfter(FxProcess fxProcess)
		{
			FxProcessList.Add(fxProcess);
		}

		public void StartAfter(IEnumerable<FxProcess> fxProcessList)
		{
			FxProcessList.AddRange(fxProcessList);
		}

		public IEnumerable<FxProcess> TraverseFxProcess()
		{
			// Returns the live list rather than a copy.
			return FxProcessList;
		}

		public enum GroupType
		{
			Fake,
			Default,
			PuzzleSimple,
			FinishGame,
			LevelMenu,
			Shop,
		}
	}
}
