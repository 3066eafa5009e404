// What the Unity editor does when a scene is laid out: objects, UI elements and their wiring, for the scene builders.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneKit
{
    /// <summary>
    /// An object gets a RectTransform only under a RectTransform parent, so UI children join the
    /// layout and world objects don't; with worldPositionStays false, x, y and z are offsets from
    /// the parent.
    /// </summary>
    public static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent is RectTransform) go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Node(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>
    /// The canvas is centred on the screen and sized to it, so child positions are screen pixels,
    /// as Host.ScreenPosition assumes. The cast relies on the Canvas having given the object a
    /// RectTransform.
    /// </summary>
    public static GameObject Canvas(string name)
    {
        GameObject go = Node(name, null, UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        go.AddComponent<Canvas>();
        ((RectTransform)go.transform).sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
        return go;
    }

    public static Text Label(string name, Transform parent, string text, float x = 0, float y = 0, bool translate = false)
    {
        Text t = Add<Text>(name, parent, x, y);
        t.text = text;
        if (translate) t.gameObject.AddComponent<TransScript>();
        return t;
    }

    public static Image Picture(string name, Transform parent, string sprite = null, float x = 0, float y = 0)
    {
        Image i = Add<Image>(name, parent, x, y);
        if (sprite != null) i.sprite = Resources.Load<Sprite>(sprite);
        return i;
    }

    /// <summary>
    /// The Filled type is what makes Host's screen report this image as a bar with its fill amount.
    /// </summary>
    public static Image Bar(string name, Transform parent, float x = 0, float y = 0)
    {
        Image i = Picture(name, parent, null, x, y);
        i.type = Image.Type.Filled;
        return i;
    }

    /// <summary>
    /// An Image is added beside the button. A label, when given, becomes a child named after the
    /// button plus " label", such as "Continue label", at its centre, and always gets TransScript.
    /// </summary>
    public static Button Button(string name, Transform parent, float x, float y, Action on_click, string label = null)
    {
        Button b = Add<Button>(name, parent, x, y);
        b.gameObject.AddComponent<Image>();
        if (on_click != null) b.onClick.AddListener(() => on_click());
        if (label != null) Label(name + " label", b.transform, label, 0, 0, true);
        return b;
    }

    /// <summary>
    /// The MainCamera tag is what lets Camera.main, used throughout Host, find this camera.
    /// </summary>
    public static void Camera(string name, Transform parent, Vector3 position, float size)
    {
        Camera cam = Add<Camera>(name, parent, position.x, position.y, position.z);
        cam.orthographicSize = size;
        cam.gameObject.tag = "MainCamera";
    }

    /// <summary>
    /// Host builds every pointer event with EventSystem.current, so a scene needs one of these.
    /// </summary>
    public static void EventSystem() { Node("EventSystem", null).AddComponent<EventSystem>(); }

    public static AudioSource Source(GameObject go, string clip, bool loop = false, bool play_on_awake = false)
    {
        AudioSource s = go.AddComponent<AudioSource>();
        s.clip = clip == null ? null : Resources.Load<AudioClip>(clip);
        s.loop = loop;
        s.playOnAwake = play_on_awake;
        return s;
    }
}
