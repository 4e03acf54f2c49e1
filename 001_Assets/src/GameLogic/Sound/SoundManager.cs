/*
 * Plays music and sound effects through Unity AudioSources. SoundManager loads the menu music, the
 * gameplay music and each sound effect once when it is constructed, finds or creates a persistent
 * GameObject, and hands music playback to a MusicController with itself as listener, so
 * OnMusicStop chains the next track of the current group. Each effect played gets its own
 * GameObject cloned from a prefab, wrapped in an AudioSourceInfo and kept in a list; OnUpdate
 * prunes that list as playback ends, and volume changes are pushed through it. MusicSourceInfo
 * drives one music source with a fade level and reports a track that ended by itself to its
 * listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Object = UnityEngine.Object;
using Utils;
namespace GameLogic
{
  /// <summary>
  /// Wraps one music AudioSource: Play fades a clip in from silence, Stop fades it out, and
  /// OnUpdate applies the fade each frame and tells the listener when a track ended by itself
  /// rather than through Stop.
  /// </summary>
  public class MusicSourceInfo
  {
    /// <summary>
    /// Fade level for the source, starting at false; its float value multiplied by
    /// GlobalSoundVolume becomes AudioSource.volume.
    /// </summary>
    private readonly MoveableBool Volume = new MoveableBool(false);
    private readonly AudioSource AudioSource;
    private IListener Listener;
    private bool IsPlaying;
    /// <summary>
    /// Set by Play and cleared by Stop, so only a track that runs to its end calls
    /// Listener.OnMusicStop, not one faded out on purpose.
    /// </summary>
    private bool NeedTrigger;
    /// <summary>
    /// Stored by RefreshVolume and applied only inside OnUpdate, so a new value reaches the source
    /// on the next update while playing.
    /// </summary>
    private float GlobalSoundVolume;

    public MusicSourceInfo(AudioSource audioSource)
    {
      AudioSource = audioSource;
      Volume.SetSpeed(0.3f);
    }

    public void SetListener(IListener listener)
    {
      Listener = listener;
    }

    /// <summary>
    /// Does nothing unless a track was started. SetListener must have been called before a track
    /// can end on its own, since Listener is dereferenced without a check.
    /// </summary>
    public void OnUpdate(float elapse)
    {
      if (IsPlaying)
      {
        Volume.OnUpdate(elapse);
        AudioSource.volume = GlobalSoundVolume * Volume.ValueFloat;

        // Reached after Stop has faded the level to zero: the source is halted, and updates leave
        // it alone until the next Play.
        if (Volume.IsZero())
        {
          AudioSource.Stop();
          IsPlaying = false;
        }

        // The clip is not looped, so isPlaying turns false when it finishes. Requiring focus keeps
        // a source that reports not playing while the application is unfocused from being taken as
        // a finished track.
        if (!AudioSource.isPlaying && Application.isFocused && NeedTrigger)
        {
          NeedTrigger = false;
          IsPlaying = false;
          // Snaps the fade level to zero without a transition, so the next Play starts from
          // silence.
          Volume.Set(false, MoveableProcessType.Skip);
          Listener.OnMusicStop();
        }
      }
    }

    /// <summary>
    /// Snapping the level to false and then targeting true makes every Play fade in from zero, even
    /// when a previous track was mid-fade. The source volume is also zeroed, so the first frame is
    /// silent before OnUpdate applies the fade.
    /// </summary>
    public void Play(AudioClip audioClip)
    {
      IsPlaying = true;
      NeedTrigger = true;

      Volume.Set(false, MoveableProcessType.Skip);
      Volume.Set(true);
      AudioSource.clip = audioClip;
      AudioSource.loop = false;
      AudioSource.volume = 0;
      AudioSource.Play();
    }

    /// <summary>
    /// Only sets the fade target; the source keeps playing until OnUpdate sees the level at zero.
    /// </summary>
    public void Stop()
    {
      NeedTrigger = false;
      Volume.Set(false);
    }

    public void RefreshVolume(float soundVolume)
    {
      GlobalSoundVolume = soundVolume;
    }

    public interface IListener
    {
      void OnMusicStop();
    }
  }

  /// <summary>
  /// Fixed description of one sound effect: its volume factor, whether it loops and whether only
  /// one playing copy is allowed. Play uses only the first clip of AudioClipList.
  /// </summary>
  public class SoundInfo
  {
    public readonly SoundType SoundType;
    public readonly float SelfVolume;
    public readonly bool Loop;
    public readonly bool OneInstance;
    public AudioClip[] AudioClipList;

    public SoundInfo(
      SoundType soundType,
      float selfVolume,
      bool loop,
      bool oneInstance,
      AudioClip[] audioClipList)
    {
      SoundType = soundType;
      SelfVolume = selfVolume;
      Loop = loop;
      OneInstance = oneInstance;
      AudioClipList = audioClipList;
    }
  }


  public class SoundManager : MusicSourceInfo.IListener
  {
    /// <summary>
    /// Upper bound on the numbered gameplay music tracks that Init probes.
    /// </summary>
    private const int MaxGameplayTrackCount = 20;
    private const string SoundManagerName = "SoundManager";
    private const string SoundManagerPref = "SoundManagerPref";
    private const string SoundSource2DPref = "SoundSource2DPref";
    private const string SoundSource3DPref = "SoundSource3DPref";

    private readonly System.Random Random = new System.Random();
    private readonly Dictionary<MusicType, MusicGroup> MusicGroupDictionary = new Dictionary<MusicType, MusicGroup>();
    private readonly Dictionary<SoundType, SoundInfo> SoundDictionary = new Dictionary<SoundType, SoundInfo>();
    private readonly SettingsManager SettingsManager;
    private GameObject SoundManagerGameObject;
    private MusicController MusicController;
    private readonly List<AudioSourceInfo> SoundSourceInfoList = new List<AudioSourceInfo>();
    private readonly AssetBundleManager AssetBundleManager;
    /// <summary>
    /// Number of consecutive gameplay tracks found by Init; the track index stored in settings
    /// wraps at this value.
    /// </summary>
    private int GameplayTrackCount;
    private bool Inited;
    private MusicType CurrentMusic;

    public SoundManager(
      SettingsManager settingsManager,
      AssetBundleManager assetBundleManager)
    {
      SettingsManager = settingsManager;
      AssetBundleManager = assetBundleManager;
      Init();
    }

    /// <summary>
    /// Reached through the state machine data held by MainMono rather than through a field of this
    /// class.
    /// </summary>
    public static SoundManager Instance => MainMono._stateMachine.StateMachineData.SoundManager;

    public float SoundVolume
    {
      get { return SettingsManager.SoundVolume.Value; }
      // Persists the value to settings and also pushes it to every tracked effect source;
      // MusicVolume below does the same for the music controller.
      set
      {
        SettingsManager.SoundVolume.Value = value;
        SetSoundVolume(value);
      }
    }

    public float MusicVolume
    {
      get { return SettingsManager.MusicVolume.Value; }
      set
      {
        SettingsManager.MusicVolume.Value = value;
        SetMusicVolume(value);
      }
    }

    /// <summary>
    /// Runs once: the constructor calls it, and later calls return at once because Inited is
    /// already set.
    /// </summary>
    public void Init()
    {
      if (Inited)
      {
        return;
      }
      Inited = true;
      MusicGroupDictionary[MusicType.Menu] = new MusicGroup
      {
        AudioClipList = new List<AudioClip>
        {
          AssetBundleManager.Load<AudioClip>(AssetBundleManager.AssetType.Music, "music_track_start")
        }
      };
      var musicGroup = new List<AudioClip>();
      // Tracks are probed in order, named music_track_ plus the two-digit form of i + 1, and the
      // loop stops at the first name that fails to load. With files 01, 02 and 03 present and 04
      // missing, three clips are kept, GameplayTrackCount is 3, and a 05 would never be checked.
      foreach (var i in MaxGameplayTrackCount.Traverse())
      {
        var text = string.Format("music_track_{0}", (i + 1).Digit2());
        Maybe<AudioClip> audioClipOption = AssetBundleManager.LoadIfExist<AudioClip>(AssetBundleManager.AssetType.Music, text);
        if (audioClipOption.IsJust)
        {
          musicGroup.Add(audioClipOption.Value);
          GameplayTrackCount = i + 1;
        }
        else
        {
          break;
        }
      }
      MusicGroupDictionary[MusicType.Gameplay] = new MusicGroup
      {
        AudioClipList = musicGroup
      };


      // Each sound type maps to one clip under Sound/, and some types share a clip name. A
      // repeated type would overwrite the earlier dictionary entry. The last two arguments are
      // loop and one-instance.
      InitSound(SoundType.ButtonDisabled, "00_menu_button_disabled", 1f, false, false);
      InitSound(SoundType.HogCombine1, "objects_find_01", 1f, false, false);
      InitSound(SoundType.HogCombine2, "objects_find_02", 1f, false, false);
      InitSound(SoundType.HogCombine3, "objects_find_03", 1f, false, false);
      InitSound(SoundType.HogCombine4, "objects_find_04", 1f, false, false);
      InitSound(SoundType.HogCombine5, "objects_find_05", 1f, false, false);
      InitSound(SoundType.HogCombine6, "objects_find_06", 1f, false, false);
      InitSound(SoundType.HogCombine7, "objects_find_07", 1f, false, false);
      InitSound(SoundType.HogCombine8, "objects_find_08", 1f, false, false);
      InitSound(SoundType.HogCombine9, "objects_find_09", 1f, false, false);
      InitSound(SoundType.HogCombine10, "objects_find_10", 1f, false, false);
      InitSound(SoundType.HogPickStar, "00_hog_pick_star", 1f, false, false);
      InitSound(SoundType.HogHideItem, "00_hog_hide_item", 1f, false, false);
      InitSound(SoundType.HogStart, "level_start", 1f, false, false);
      InitSound(SoundType.LevelLongVisibility, "appear_05", 1f, false, false);
      InitSound(SoundType.HogTimerPik, "00_hog_timer_pik", 1f, false, false);
      InitSound(SoundType.HogWin, "00_hog_win", 1f, false, false);
      InitSound(SoundType.HogLose, "game_over", 1f, false, false);
      InitSound(SoundType.HogHintFlash, "help_loop", 1f, true, true);
      InitSound(SoundType.HogHintIncrease, "help_appear", 1f, false, false);
      InitSound(SoundType.HogHintClick, "help_click", 1f, false, false);
      InitSound(SoundType.HogFlyAway, "win_flyall", 1f, false, false);
      InitSound(SoundType.HogFirework, "win_firework", 1f, false, false);
      InitSound(SoundType.HogWrongClick, "wrong_click_01", 1f, false, false);
      InitSound(SoundType.HogDropItem, "object_drop", 1f, false, false);
      InitSound(SoundType.HogPutItem, "object_put_01", 1f, false, false);
      InitSound(SoundType.LifeTimerBeep, "ui_menu_button_beep_12", 1f, false, false);
      InitSound(SoundType.LifeTimerBeepRepetition12, "ui_menu_button_beep_25", 1f, false, true);
      InitSound(SoundType.LifeTimerStop, "dlg_appear_04", 1f, false, false);


      InitSound(SoundType.Click1, "00_menu_button_click", 1f, false, false);
      InitSound(SoundType.Click2, "00_menu_button_click2", 1f, false, false);
      InitSound(SoundType.Click3, "00_menu_button_click3", 1f, false, false);
      InitSound(SoundType.Page, "00_menu_page", 1f, false, false);
      InitSound(SoundType.ShowWindow, "00_menu_show_window", 1f, false, false);
      InitSound(SoundType.HideWindow, "00_menu_hide_window", 1f, false, false);
      InitSound(SoundType.DialogShow, "00_menu_show_dialog", 1f, false, false);
      InitSound(SoundType.ShowScore, "00_menu_show_score", 1f, false, false);
      InitSound(SoundType.ShowAchievement, "00_menu_show_achievement", 1f, false, false);
      InitSound(SoundType.HogShowItem, "appear_02", 1f, false, false);
      InitSound(SoundType.MenuCoin, "00_menu_coin", 1f, false, false);
      InitSound(SoundType.ShowStar, "00_menu_show_star", 1f, false, false);
      InitSound(SoundType.UnlockLevel, "00_menu_unlock_level", 1f, false, false);
      InitSound(SoundType.UnlockEpisode, "00_menu_unlock_episode", 1f, false, false);
      InitSound(SoundType.StoreShowItem, "new_item", 1f, false, false);
      InitSound(SoundType.SoundSettings, "00_menu_settings_loop", 1f, true, false);


      InitSound(SoundType.GameUiClick, "00_menu_button_click", 1f, false, false);
      InitSound(SoundType.Puzzle1Select, "00_puzzle1_select", 1f, false, false);
      InitSound(SoundType.Puzzle1Swap, "00_puzzle1_swap", 1f, false, false);
      InitSound(SoundType.Puzzle2Open, "00_puzzle2_open", 1f, false, false);
      InitSound(SoundType.Puzzle2Close, "00_puzzle2_close", 1f, false, false);
      InitSound(SoundType.Puzzle2Hide, "00_puzzle2_hide", 1f, false, false);
      InitSound(SoundType.Puzzle3Rotate, "00_puzzle3_rotate", 1f, false, false);
      InitSound(SoundType.Puzzle4Shift, "00_puzzle4_shift", 1f, false, false);
      InitSound(SoundType.Puzzle5Shift, "00_puzzle5_shift", 1f, false, false);
      InitSound(SoundType.Puzzle5Drop, "00_puzzle5_drop", 1f, false, false);
      InitSound(SoundType.PuzzleBoardRearrangedWithColls, "00_puzzle6_rearrange", 1f, false, false);
      InitSound(SoundType.PuzzleMoveSimple, "00_puzzle9_move", 1f, false, false);
      InitSound(SoundType.MovableThing, "00_puzzle10_move", 1f, false, false);
      InitSound(SoundType.GameTimerRepetition, "00_puzzle1_swap", 1f, false, true);
      InitSound(SoundType.GameTimerTimeOver, "00_puzzle1_swap", 1f, false, false);
      InitSound(SoundType.GameTimerClick, "00_menu_button_click", 1f, false, false);

      // Must come last in Init so that the music controller exists before any PlayMusic call.
      CreateGameObject();
    }

    private void InitSound(
      SoundType soundType,
      string path,
      float volume,
      bool loop,
      bool oneInstance)
    {
      SoundDictionary[soundType] = new SoundInfo(soundType, volume, loop, oneInstance, new[] { RenderHelper.LoadAudioClip("Sound/" + path) });
    }

    private void CreateGameObject()
    {
      // An existing object with the same name is reused, so building a second SoundManager does
      // not create another one. A newly created object is kept across scene loads by
      // DontDestroyOnLoad.
      SoundManagerGameObject = GameObject.Find(SoundManagerName);
      if (SoundManagerGameObject == null)
      {
        SoundManagerGameObject = RenderHelper.CreateGameObject("Sound/SoundManagerPref");
        SoundManagerGameObject.name = SoundManagerName;
        Object.DontDestroyOnLoad(SoundManagerGameObject);
      }
      MusicController = new MusicController(SoundManagerGameObject);
      MusicController.SetListener(this);
    }

    /// <summary>
    /// Asking for the group that is already current does nothing, so the running track is not
    /// restarted; track changes within a group happen through OnMusicStop.
    /// </summary>
    public void PlayMusic(MusicType type)
    {
      if (CurrentMusic != type)
      {
        CurrentMusic = type;
        PlayNextMusicInGroup();
      }
    }

    private void PlayNextMusicInGroup()
    {
      var audioClip = GetMusicGroupNextAudioClip(CurrentMusic);
      MusicController.PlayMusic(audioClip, MusicVolume);
    }

    /// <summary>
    /// Menu always yields its single start track, and None yields null. Gameplay advances the index
    /// saved in settings and wraps it: with GameplayTrackCount 3 and a stored 2, the index becomes
    /// 3, is reset to 0, and music_track_01 is returned. A stored value beyond the count also wraps
    /// to 0. If no gameplay tracks were found, the index is 0 and the list lookup throws.
    /// </summary>
    private AudioClip GetMusicGroupNextAudioClip(MusicType musicType)
    {
      switch (musicType)
      {
        case MusicType.Menu:
          return MusicGroupDictionary[musicType].AudioClipList.First();
        case MusicType.Gameplay:
          SettingsManager.GameplayTrack.Value += 1;
          if (SettingsManager.GameplayTrack.Value >= GameplayTrackCount)
          {
            SettingsManager.GameplayTrack.Value = 0;
          }
          return MusicGroupDictionary[musicType].AudioClipList[SettingsManager.GameplayTrack.Value];
        case MusicType.None:
          return null;
        default:
          throw new ImpossibleCaseException();
      }
    }

    public AudioSourceInfo Play(SoundType type)
    {
      return Play(type, SoundManagerGameObject.transform);
    }

    /// <summary>
    /// For a one-instance sound that is still tracked, the existing source is rewound and null is
    /// returned, so callers get no new AudioSourceInfo in that case. Otherwise a new GameObject is
    /// cloned from the 2D source prefab, placed at the origin of the given transform, given the
    /// current sound volume and tracked.
    /// </summary>
    private AudioSourceInfo Play(SoundType type, Transform transform)
    {
      var soundInfo = SoundDictionary[type];
      var audioClip = soundInfo.AudioClipList.First();
      var oneInstance = soundInfo.OneInstance;
      var currentVolume = 1;
      if (oneInstance)
      {
        if (IsPlaying(type))
        {
          Restart(type);
          return null;
        }
      }

      var gameObject = RenderHelper.CreateGameObject("Sound/SoundSource2DPref");
      gameObject.name = "SoundSource_" + audioClip.name;
      gameObject.transform.parent = transform;
      gameObject.transform.localPosition = Vector3.zero;
      var component = gameObject.GetComponent<AudioSource>();

      var audioSourceInfo = new AudioSourceInfo(currentVolume, soundInfo, component, audioClip, transform);
      audioSourceInfo.RefreshVolume(SoundVolume);
      SoundSourceInfoList.Add(audioSourceInfo);
      return audioSourceInfo;
    }

    public void StopAndDespawn(SoundType type)
    {
      // Matches are copied with ToList because StopAndDespawn removes from the list being
      // searched, which would break a live enumeration.
      var sourceInfos = SoundSourceInfoList.Where(sourceInfo => sourceInfo.SoundInfo.SoundType == type).ToList();
      foreach (var sourceInfo in sourceInfos)
      {
        StopAndDespawn(sourceInfo);
      }
    }

    /// <summary>
    /// Removes the entry and destroys its GameObject directly. A null argument, as returned for a
    /// restarted one-instance sound, is ignored.
    /// </summary>
    public void StopAndDespawn(AudioSourceInfo sourceInfo)
    {
      if (sourceInfo != null)
      {
        SoundSourceInfoList.Remove(sourceInfo);
        RenderHelper.DestroyGameObject(sourceInfo.AudioSource.gameObject);
      }
    }

    public void StopAll()
    {
      // Iterates over a copy because each StopAndDespawn call removes from SoundSourceInfoList.
      var tempList = new List<AudioSourceInfo>(SoundSourceInfoList);

      foreach (var audioSourceInfo in tempList)
      {
        StopAndDespawn(audioSourceInfo);
      }
    }

    public void OnUpdate(float elapse)
    {
      MusicController.OnUpdate(elapse);
      // Entries whose AudioSource was destroyed elsewhere compare equal to null in Unity and are
      // dropped without further cleanup. Sources that stopped playing are destroyed and then
      // dropped. Looping sounds keep playing, so they stay tracked until they are stopped
      // explicitly.
      SoundSourceInfoList.RemoveAll(audioSourceInfo =>
      {
        if (audioSourceInfo.AudioSource == null)
        {
          return true;
        }

        if (!audioSourceInfo.AudioSource.isPlaying)
        {
          audioSourceInfo.Destroy();
          return true;
        }

        return false;
      });
    }

    /// <summary>
    /// Stop followed by Play rewinds the earliest tracked source of that type to the start of its
    /// clip.
    /// </summary>
    private void Restart(SoundType soundType)
    {
      var audioSourceInfo =
        SoundSourceInfoList.First(s => s.SoundInfo.SoundType == soundType);
      audioSourceInfo.AudioSource.Stop();
      audioSourceInfo.AudioSource.Play();
    }

    /// <summary>
    /// Checks the tracking list rather than the AudioSource state, so a finished sound counts as
    /// playing until the next OnUpdate removes it.
    /// </summary>
    private bool IsPlaying(SoundType soundType)
    {
      return SoundSourceInfoList.Any(s => s.SoundInfo.SoundType == soundType);
    }

    /// <summary>
    /// Only the sources tracked at this moment are updated; sources created later take SoundVolume
    /// when Play makes them.
    /// </summary>
    public void SetSoundVolume(float volume)
    {
      foreach (var audioSourceInfo in SoundSourceInfoList)
      {
        audioSourceInfo.RefreshVolume(volume);
      }
    }

    public void SetMusicVolume(float volume)
    {
      MusicController.SetMusicVolume(volume);
    }

    /// <summary>
    /// Implements MusicSourceInfo.IListener, and this instance was registered through
    /// MusicController.SetListener. It plays the next clip of the current group, which for Menu
    /// repeats the start track.
    /// </summary>
    public void OnMusicStop()
    {
      PlayNextMusicInGroup();
    }

    /// <summary>
    /// Clip list for one music type: Menu holds one clip and Gameplay holds the probed numbered
    /// tracks.
    /// </summary>
    private class MusicGroup
    {
      public List<AudioClip> AudioClipList;
    }
  }
}
