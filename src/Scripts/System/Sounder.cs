/*
 * Plays short sound effects by name through a fixed pool of child AudioSources and registers
 * itself as the static Instance in Start. Refresh builds or reuses that pool. Play hands each clip
 * to an idle source, or reuses a busy one when all are taken. Clips come from DefaultValues.Audio,
 * so DefaultValues.LoadAudio must have run first.
 */
using UnityEngine;

public class Sounder : MonoBehaviour
{
    public static Sounder Instance;
    AudioSource[] sources;
    public int SourcesCount = 5;


    void Start()
    {
        Instance = this;
        Refresh();
    }

    [ContextMenu("Refresh")]
    public void Refresh()
    {
        // If the child count does not match SourcesCount, every child is destroyed and the pool is
        // rebuilt from scratch; a matching count reuses whatever AudioSources the children have.
        // The context menu entry also runs this from the Inspector.
        if (transform.childCount != SourcesCount)
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(transform.GetChild(i).gameObject);
            }

            sources = new AudioSource[SourcesCount];
            for (int i = 0; i < SourcesCount; i++)
            {
                GameObject go = new GameObject("Source" + (i + 1));
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;

                sources[i] = go.AddComponent<AudioSource>();
                sources[i].playOnAwake = false;
                sources[i].loop = false;
            }
        }
        else
        {
            sources = GetComponentsInChildren<AudioSource>();
        }
    }

    public void Play(string name)
    {
        Play(name, StaticData.Sound);
    }

    public void Play(string name, float volume)
    {
        // An unknown name throws KeyNotFoundException from the dictionary.
        AudioClip clip = DefaultValues.Audio[name];
        foreach (var source in sources)
            if (!source.isPlaying)
            {
                source.clip = clip;
                source.volume = volume;
                source.Play();
                return;
            }

        // With all sources busy, a random one is cut off and restarted with the new clip.
        AudioSource any = sources[Random.Range(0, SourcesCount)];
        any.clip = clip;
        any.volume = volume;
        any.Play();
    }

    public bool IsPlaying(string name)
    {
        AudioClip clip = DefaultValues.Audio[name];
        foreach (var source in sources)
            if (source.clip == clip && source.isPlaying)
            {
                return true;
            }

        return false;
    }

    /// <summary>
    /// Воспроизведение звука кнопки
    /// </summary>
    public void PlayButtonSound()
    {
        this.Play("Button");
    }
}
