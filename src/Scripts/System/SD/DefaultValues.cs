/*
 * Holds fixed gameplay defaults and builds name-keyed lookups of sprites and audio clips loaded
 * from Resources.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class DefaultValues
{
    public const int DefaultHP = 200;
    public const int LowHp = 50;
    public const int DefaultHunger = 125;
    public const int LowFood = 30;

    public const float MeleeRange = 2f;
    /// <summary>
    /// Item used when nothing is equipped: no gather type, a base value of 2, a reach of MeleeRange
    /// and an attack cooldown of 1.
    /// </summary>
    public static readonly EqipableItemInfo default_equiped_item_info = new EqipableItemInfo()
    {
        type = GatherType.NONE,
        base_value = 2,
        max_capacity = 0,
        effective_range = MeleeRange,
        attack_cd = 1
    };

    public static Dictionary<string, Sprite> Sprites;
    public static Dictionary<string, AudioClip> Audio;

    public static void LoadSprites()
    {
        Sprites = new Dictionary<string, Sprite>();
        // Each call replaces the lookup with every Sprite under a Resources folder named Image,
        // keyed by asset name; LoadAudio does the same for clips under Sounds. Dictionary.Add
        // throws if two assets share a name.
        var array = Resources.LoadAll<Sprite>("Image");
        foreach (var i in array)
        {
            Sprites.Add(i.name, i);
        }
    }

    public static void LoadAudio()
    {
        Audio = new Dictionary<string, AudioClip>();
        var array = Resources.LoadAll<AudioClip>("Sounds");
        foreach (var i in array)
        {
            Audio.Add(i.name, i);
        }
    }
}
