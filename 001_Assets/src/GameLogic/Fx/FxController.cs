/*
 * Schedules FX renders. Each FxProcess in a MoveResult gets a render from the subclass and joins a
 * queue, where it waits until every render it must start after has finished. OnUpdate moves each
 * render through WaitForStart, InProcess, NeedDestroy and Destroyed, then drops the destroyed
 * ones. Exceptions are logged and that render is torn down, so one failure does not stall the
 * rest. A newly added render replaces a queued one whose process reports it as stackable, and
 * takes over its dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameLogic
{
	public abstract class FxController
	{
		private readonly List<FxProcessRender> FxProcessRenderList = new List<FxProcessRender>();

		protected FxController()
		{
		}

		public abstract FxProcessRender GetFxProcessRender(FxProcess fxProcess);

		public abstract void Execute(FxProcess fxProcess);

		public void Execute(MoveResult moveResult)
		{
			foreach (var fx in moveResult.TraverseFxProcess())
			{
				Add(GetFxProcessRender(fx));
			}
		}

		/// <summary>
		/// Drops every queued render without calling OnDestroyProcess on any of them.
		/// </summary>
		public void ClearQueue()
		{
			FxProcessRenderList.Clear();
		}

		protected void Add(FxProcessRender fxProcessRender)
		{
			// Only the first queued render whose process accepts the new one as stackable is
			// replaced.
			var oldProcess = FxProcessRenderList.FirstOrDefault(f => f.StateFxProcess.IsStackable(fxProcessRender.StateFxProcess));
			var subProcess = fxProcessRender.StateFxProcess.TraverseFxProcess();

			// Dependencies are found among renders in the queue right now. A prerequisite process
			// with no queued render is skipped and does not delay the start.
			foreach (var process in subProcess)
			{
				var processRender = FxProcessRenderList.FirstOrDefault(f => f.StateFxProcess == process);

				if (processRender != null)
				{
					fxProcessRender.StartAfterRender.Add(processRender);
				}
			}

			if (oldProcess != null)
			{
				// The replacement inherits the replaced render's waits, so ordering is kept. The
				// old render is only unlisted and flagged, and its callbacks are not called.
				foreach (var processRender in oldProcess.StartAfterRender)
				{
					fxProcessRender.StartAfterRender.Add(processRender);
				}

				FxProcessRenderList.Remove(oldProcess);
				oldProcess.Removed = true;
			}

			FxProcessRenderList.Add(fxProcessRender);
		}

		public void OnUpdate(float elapse)
		{
			// Iterates the live list, so adding to it from inside a render callback during this
			// loop throws InvalidOperationException.
			foreach (FxProcessRender fx in FxProcessRenderList)
			{
				OnUpdate(elapse, fx);
			}

			// Removal happens after the loop so the list is not changed mid-iteration.
			FxProcessRenderList.RemoveAll(fx => fx.IsDestroyed());
		}

		private void OnUpdate(float elapse, FxProcessRender fxProcessRender)
		{
			switch (fxProcessRender.State)
			{
				case FxProcessRender.StateType.WaitForStart:
					{
						var startAfterRenderList = fxProcessRender.StartAfterRender;
						// An empty dependency list counts as all finished, so such a render starts
						// on its first update.
						var allStartAfterRenderAreFinished = startAfterRenderList.All(process => process.IsFinished());

						if (allStartAfterRenderAreFinished)
						{
							// State is set before OnStartProcess, so a SetNeedDestroy call made
							// during start takes effect.
							fxProcessRender.State = FxProcessRender.StateType.InProcess;

							try
							{
								fxProcessRender.OnStartProcess();
								// The first process update runs in the same frame as the start,
								// with zero elapsed time.
								fxProcessRender.OnUpdateProcess(0);
							}
							catch (Exception e)
							{
								Debug.LogException(e);
								fxProcessRender.SetNeedDestroy();
							}
						}
					}

					break;
				case FxProcessRender.StateType.InProcess:

					try
					{
						fxProcessRender.OnUpdate(elapse);
						fxProcessRender.OnUpdateProcess(elapse);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						fxProcessRender.SetNeedDestroy();
					}

					break;

				case FxProcessRender.StateType.NeedDestroy:
					// Destroyed is set before the callback, so the render is still removed even if
					// OnDestroyProcess throws.
					fxProcessRender.State = FxProcessRender.StateType.Destroyed;

					try
					{
						fxProcessRender.OnDestroyProcess();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}

					break;
			}
		}

		public void OnCheatGui(bool cheatKeyPressed)
		{
			// Debug display: the queue size, plus type, state, Removed flag and finished flag for
			// each render while the cheat key is held.
			GUILayout.Label("proc: " + FxProcessRenderList.Count);

			if (cheatKeyPressed)
			{
				foreach (FxProcessRender fxProcessRender in FxProcessRenderList)
				{
					GUILayout.Label(
						"   " + fxProcessRender.GetType() +
							"   " + fxProcessRender.State +
							" " + fxProcessRender.Removed +
							" " + fxProcessRender.IsFinished()
						);
				}
			}
		}

		/// <summary>
		/// True while any queued render is not finished. It is false for an empty queue.
		/// </summary>
		public bool InProcess()
		{
			return FxProcessRenderList.Any(process => !process.IsFinished());
		}
	}
}
