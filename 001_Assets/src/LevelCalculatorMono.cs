/*
 * On-screen debug tool for stepping through episodes and sublevels and showing the modes chosen
 * for each level. Start sets both indices to their minimum. Each OnGUI button press moves the
 * indices and then calls RefreshMode, which recomputes the total sublevel count and the mode
 * struct for the current level.
 */
using UnityEngine;

using GameLogic;

public class LevelCalculatorMono : MonoBehaviour
{
	/// <summary>
	/// Constant seed passed to every GetModeStruct call.
	/// </summary>
	private const int PermutationSeed = 5;
	private Index1<EpisodeSet> Episode;
	private Index1<SublevelSet> Sublevel;
	
	private int TotalSublevel = 1;
	
	private StartSettingsGeneratorHelper.ModeStruct ModeStruct;

	void Start ()
	{
		Episode = SetInfoHelper.EpisodeSet.MinIndex;
		Sublevel = SetInfoHelper.SublevelSet.MinIndex;
		
		RefreshMode();
	}
	
	void OnGUI()
	{
		GUILayout.Label(string.Format("level  {0}.{1}", Episode, Sublevel));
		
		// Shows TotalSublevel plus one against a fixed total of 140.
		GUILayout.Label(string.Format("{0} / 140", this.TotalSublevel + 1));

		GUILayout.BeginHorizontal();
		
		// Episode steps stop at the set's bounds; RefreshMode still runs on every press.
		if (GUILayout.Button("<<", GUILayout.Width(50)))
		{
			if (Episode > SetInfoHelper.EpisodeSet.MinIndex)
			{
				Episode = Episode.Plus(-1);
			}
			RefreshMode();
		}
		GUILayout.Label(Episode.ToString(), GUILayout.Width(50));
		if (GUILayout.Button(">>", GUILayout.Width(50)))
		{
			if (Episode < SetInfoHelper.EpisodeSet.MaxIndex)
			{
				Episode = Episode.Plus(1);
			}
			RefreshMode();
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
		
		// Sublevel steps cross episode borders. Stepping back from the first sublevel goes to the
		// previous episode's HogIndex. Stepping forward past HogIndex goes to the next episode's
		// first sublevel. At the outer ends the indices stay where they are.
		if (GUILayout.Button("<<", GUILayout.Width(50)))
		{
			if (Sublevel > SetInfoHelper.SublevelSet.MinIndex)
			{
				Sublevel = Sublevel.Plus(-1);
			}
			else if (Episode > SetInfoHelper.EpisodeSet.MinIndex)
			{
				Episode = Episode.Plus(-1);
				// HogIndex, not SublevelSet.MaxIndex, is treated as the last sublevel reachable
				// here.
				Sublevel = GameplayHelper.HogIndex;
			}
			RefreshMode();
		}
		GUILayout.Label(Sublevel.ToString(), GUILayout.Width(50));
		if (GUILayout.Button(">>", GUILayout.Width(50)))
		{
			if (Sublevel < GameplayHelper.HogIndex)
			{
				Sublevel = Sublevel.Plus(1);
			}
			else if (Episode < SetInfoHelper.EpisodeSet.MaxIndex)
			{
				Episode = Episode.Plus(1);
				Sublevel = SetInfoHelper.SublevelSet.MinIndex;
			}
			RefreshMode();
		}

		GUILayout.EndHorizontal();

		GUILayout.Space(20);
		GUILayout.Label(string.Format("{0}", ModeStruct.Mode1));
		// The second mode is shown only when Same() reports the two modes differ.
		if (!ModeStruct.Same())
		{
			GUILayout.Label(string.Format("{0}", ModeStruct.Mode2));
		}

		if (ModeStruct.Alternative())
		{
			GUILayout.Label("alternative");
		}
	}

	public void RefreshMode()
	{
		TotalSublevel = StartSettingsGeneratorHelper.GetTotalHogSublevel(SetInfoHelper.LevelSet.GetIndex(Episode, Sublevel));
		ModeStruct = StartSettingsGeneratorHelper.GetModeStruct(SetInfoHelper.LevelSet.GetIndex(Episode, Sublevel), PermutationSeed);
	}
}
