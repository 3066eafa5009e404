// The Menu scene, built as the Unity scene file would build it.
using UnityEngine;
using UnityEngine.EventSystems;

public static class MenuScene
{
    public static void Build()
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("EventSystem", typeof(EventSystem));
    }
}
