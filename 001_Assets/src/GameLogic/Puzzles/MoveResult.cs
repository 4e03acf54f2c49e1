/*
 * Collects the effect processes produced by a move, along with a mistake count and an unable flag.
 * AddAfterLast chains a new process to start after the one added just before it, if there is one.
 * The list can be traversed whole or filtered by group.
 */
using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
	public class MoveResult
	{
		private FxProcess LastFxProcess;

		private readonly List<FxProcess> FxProcessList = new List<FxProcess>();

		public int MistakeCount;
		public bool Unable;

		public T Add<T>(T fxProcess) where T : FxProcess
		{
			LastFxProcess = fxProcess;
			FxProcessList.Add(fxProcess);
			return fxProcess;
		}

		public T AddAfterLast<T>(T fxProcess) where T : FxProcess
		{
			var prev = LastFxProcess;
			Add(fxProcess);
			if (prev != null)
				fxProcess.StartAfter(prev);
			return fxProcess;
		}

		public IEnumerable<FxProcess> TraverseFxProcess()
		{
			return FxProcessList;
		}

		public IEnumerable<FxProcess> TraverseFxProcess(FxProcess.GroupType groupType)
		{
			return FxProcessList.Where(p => p.Group == groupType);
		}
	}
}
