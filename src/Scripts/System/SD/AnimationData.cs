/*
 * ScriptableObject asset that lists, per named entry, a prefab with its idle, walk, run, death and
 * hit clips and any number of attack clips.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationData : ScriptableObject
{
    public List<AnimDataInfo> list;

    [System.Serializable]
    public class AnimDataInfo
    {
        public string name;
        public GameObject prefab;
        public AnimationClip idle;
        public AnimationClip walk;
        public AnimationClip run;
        public AnimationClip death;
        public AnimationClip take_hit;
        public List<AnimationClip> attacks = new List<AnimationClip>();
    }
}
