// Stand-in for Unity's sound and animation (UnityEngine, UnityEngine.Audio): an AudioSource that plays a placeholder
// clip for its length, and an Animator with parameters whose clips send their events by SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1f;
        float m_volume = 1f;
        [NonSerialized] bool m_playing;
        [NonSerialized] bool m_paused;
        [NonSerialized] float m_time;

        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return m_playing && !m_paused; } }
        public float time { get { return m_time; } set { m_time = value; } }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            m_playing = true;
            m_paused = false;
            m_time = 0f;
        }
        public void Stop() { m_playing = false; m_paused = false; m_time = 0f; }
        public void Pause() { m_paused = true; }
        public void UnPause() { m_paused = false; }

        internal override void EngineAwake() { }
        internal override void EngineEnable() { if (playOnAwake) Play(); }
        internal override void EngineDisable() { Stop(); }
        internal override void EngineUpdate()
        {
            if (!isPlaying) return;
            m_time += Time.unscaledDeltaTime * pitch;
            if (m_time < clip.length) return;
            if (loop) m_time -= clip.length;
            else Stop();
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];

        public RuntimeAnimatorController() { }
        public RuntimeAnimatorController(params AnimationClip[] clips) { animationClips = clips; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] AnimationClip current;
        [NonSerialized] float clip_time;

        /// <summary>Stand-in: the clip playing now, or null.</summary>
        public AnimationClip currentClip { get { return current; } }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float from = GetFloat(name);
            floats[name] = dampTime <= 0f ? value : Mathf.Lerp(from, value, Mathf.Clamp01(deltaTime / dampTime));
        }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        /// <summary>
        /// A trigger here starts the clip of the same name, at once if the Animator is active,
        /// otherwise when it next has no clip; Unity's triggers instead drive transitions set up in
        /// the controller.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (Find(name) != null && isActiveAndEnabled) Begin(Find(name));
            else triggers.Add(name);
        }
        public void Play(string stateName)
        {
            AnimationClip clip = Find(stateName);
            if (clip != null) Begin(clip);
        }

        AnimationClip Find(string name)
        {
            return runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == name);
        }

        void Begin(AnimationClip clip)
        {
            triggers.Remove(clip.name);
            current = clip;
            clip_time = 0f;
        }

        internal override void EngineUpdate()
        {
            if (current == null)
            {
                AnimationClip waiting = triggers.Select(Find).FirstOrDefault(c => c != null);
                if (waiting == null) return;
                Begin(waiting);
            }
            AnimationClip clip = current;
            float from = clip_time;
            clip_time += Time.deltaTime * speed;
            foreach (AnimationEvent e in clip.events)
                if (e.time > from && e.time <= clip_time || (from == 0f && e.time == 0f && clip_time > 0f))
                {
                    gameObject.SendMessage(e.functionName);
                    if (current != clip) return;
                }
            // A clip that ends without repeating or handing back leaves this Animator with no clip
            // at all, unlike Unity, where the state machine always sits in some state.
            if (clip_time < clip.length) return;
            if (Repeats(clip)) clip_time = 0f;
            else if (clip.hands_back_to != null && Repeats(Find(clip.hands_back_to))) Begin(Find(clip.hands_back_to));
            else current = null;
        }

        bool Repeats(AnimationClip clip) { return !string.IsNullOrEmpty(clip?.repeat_while) && GetBool(clip.repeat_while); }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Empty here: no exposed parameters, groups or snapshots, unlike Unity's AudioMixer.
    /// </summary>
    public class AudioMixer : Object { }
}
