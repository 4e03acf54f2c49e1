/*
 * Pairs a level-menu process carrying a level index and a target state with a renderer that
 * applies that state to the matching level box with an animated transition. Unlocking also spawns
 * a star scatter on the box. The renderer finishes after one second and asks for destruction after
 * two, removing any scatter then.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class SetSublevelStateFxProcess : FxProcess
	{
		public readonly Index2<LevelSet> LevelIndex;
		public readonly LevelStateType StateType;
		
		public SetSublevelStateFxProcess(Index2<LevelSet> levelIndex, LevelStateType stateType) : base(GroupType.LevelMenu)
		{
			this.LevelIndex = levelIndex;
			this.StateType = stateType;
		}
	}

	public class SetSublevelStateFxProcessRender : LevelMenuFxProcessRender
	{
		public readonly SetSublevelStateFxProcess SetSublevelStateStateFxProcess;
		
		private IFxObject FxObject;

		public SetSublevelStateFxProcessRender(
			ILevelMenuFxController levelMenuFxController,
			SetSublevelStateFxProcess stateFxProcess)
			: base(levelMenuFxController, stateFxProcess)
		{
			this.SetSublevelStateStateFxProcess = stateFxProcess;
		}

		public override void OnStartProcess()
		{
			var episodeIndex = SetInfoHelper.GetEpisodeIndex(SetSublevelStateStateFxProcess.LevelIndex);
			var sublevelIndex = SetInfoHelper.GetSublevelIndex(SetSublevelStateStateFxProcess.LevelIndex);
			var levelBoxGui = this.LevelMenuFxController.LevelBoxContainerGui.ContainerList[episodeIndex].LevelBoxGuiArray[sublevelIndex];
			levelBoxGui.SetStateType(SetSublevelStateStateFxProcess.LevelIndex, SetSublevelStateStateFxProcess.StateType, MoveableProcessType.Process);

			// Only the Unlocked state creates an effect; other states play the same sound with no
			// effect, leaving FxObject null so OnDestroyProcess skips it.
			if (SetSublevelStateStateFxProcess.StateType == LevelStateType.Unlocked)
			{
				var position = levelBoxGui.GetWorldPosition().Vector3;
				// Moves the effect one unit along z from the box, the same offset the other
				// level-menu effects use.
				position.z -= 1f;
				this.FxObject = F3DHelper.CreateStarScatter(0, transform: null, position: position);
				SoundManager.Instance.Play(SoundType.UnlockLevel);
			}
			else
			{
				SoundManager.Instance.Play(SoundType.UnlockLevel);
			}
		}

		public override void OnUpdateProcess(float elapse)
		{
			if (this.Elapsed > 1f)
			{
				this.Finish();
			}
			if (this.Elapsed > 2f)
			{
				this.SetNeedDestroy();
			}
		}

		public override void OnDestroyProcess()
		{
			if (this.FxObject != null)
			{
				this.FxObject.Destroy();
			}
		}
	}
}
