/*
 * Holds audio clip references as public fields of a MonoBehaviour, which Unity serializes. They
 * are grouped into single clips and lists of variants, such as impacts and explosions of several
 * lengths. GetRandom picks one clip from such a list using a System.Random owned by this instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Utils;
using DataBaseLib;

namespace GameLogic
{
  public class SoundLoaderMono : MonoBehaviour
  {
    public AudioClip MusicTrack1;

    public List<AudioClip> SfxShipImpact;
    public AudioClip SfxMenuNeutralLatch;
    public AudioClip SfxMenuHover;
    public AudioClip SfxMenuPositive;
    public AudioClip SfxMenuNegative;


    public AudioClip SfxShipFlyby;
    public AudioClip ShipHullBurning;

    public List<AudioClip> Sfx1secExplosion;
    public List<AudioClip> Sfx3secExplosion;
    public List<AudioClip> Sfx7secExplosion;

    public AudioClip SfxIngameGuiMarkerOn;
    public AudioClip SfxIngameGuiMarkerOff;
    public AudioClip SfxIngameGuiBeeper;
    public AudioClip SfxIngameGuiAbilityRecover;
    public AudioClip SfxIngameGuiAbilityNoWay;
    public AudioClip SfxIngameGuiMenuOpen;

    public AudioClip SfxAbilityMatterTransformerActivation;
    public AudioClip SfxAbilityMatterTransformerDeactivation;
    public AudioClip SfxAbilityMatterTransformerImpact;
    public AudioClip SfxAbilityMatterTransformerLoop;

    public AudioClip SfxAbilityDamageReflectionActivation;
    public AudioClip SfxAbilityDamageReflectionDeactivation;
    public AudioClip SfxAbilityDamageReflectionImpact;
    public AudioClip SfxAbilityDamageReflectionLoop;

    public AudioClip SfxAbilityEmiImpact;
    public AudioClip SfxAbilityEmiLoop;


    public AudioClip SfxAbilityEmiShipRecover;
    public AudioClip SfxAbilityBlink;



    public AudioClip SfxEngine1;
    public AudioClip SfxEngine2;
    public AudioClip SfxEngine3;

    private System.Random Random = new System.Random();

    public AudioClip GetAudioClip(SoundType type)
    {
      throw new NotActualException();
    }

    /// <summary>
    /// Random.Next(list.Count) returns an index from 0 to Count - 1, so each element is equally
    /// likely; with three explosion variants it returns list[0], list[1] or list[2]. An empty list
    /// gives Next(0) = 0, and the indexer then throws ArgumentOutOfRangeException; a null list
    /// throws on Count.
    /// </summary>
    public AudioClip GetRandom(List<AudioClip> list)
    {
      var elem = Random.Next(list.Count);
      return list[elem];
    }
  }
}
