// Stand-in for Unity's rendering side (UnityEngine): renderers that keep their values and know whether the main
// camera sees them, an orthographic Camera, lights, Canvas and CanvasGroup. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_enabled = true;
        Material[] m_materials = new Material[0];
        /// <summary>The renderer's box in its own space (Unity's Renderer.localBounds).</summary>
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
        public int sortingOrder;
        public int sortingLayerID;
        [NonSerialized] bool m_visible;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isVisible { get { return m_visible; } }
        public Bounds bounds { get { return Collider.BoxBounds(transform, localBounds.center, localBounds.size); } }
        public Material sharedMaterial { get { return m_materials.Length > 0 ? m_materials[0] : null; } set { m_materials = new[] { value }; } }
        public Material[] sharedMaterials { get { return (Material[])m_materials.Clone(); } set { m_materials = (Material[])value.Clone(); } }
        /// <summary>
        /// Returns the shared material itself, unlike Unity, where reading material gives this
        /// renderer its own copy, so a change made here reaches every renderer that shares it.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }

        internal static void UpdateVisibility()
        {
            // Visibility is judged against the main camera alone, unlike Unity, where isVisible is
            // true if any camera renders the object.
            Camera cam = Camera.main;
            foreach (GameObject go in Engine.SceneObjects())
                foreach (Renderer r in go.GetComponents<Renderer>())
                {
                    bool seen = cam != null && r.m_enabled && go.activeInHierarchy && !(r is LineRenderer l && l.positionCount == 0) && cam.Sees(r.bounds);
                    if (seen == r.m_visible) continue;
                    r.m_visible = seen;
                    if (go.activeInHierarchy) Engine.SendQuiet(go, seen ? "OnBecameVisible" : "OnBecameInvisible");
                }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount { get { return m_positions.Length; } set { Array.Resize(ref m_positions, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < Mathf.Min(positions.Length, m_positions.Length); i++) m_positions[i] = positions[i];
        }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = "";
        public TextAnchor anchor;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public static class RenderSettings
    {
        public static float fogDensity = 0.01f;
        public static Color fogColor = Color.gray;
        public static float ambientIntensity = 1f;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            Quaternion r = transform.rotation;
            return new Vector3(
                Vector3.Dot(d, r * Vector3.right) / (2f * orthographicSize * aspect) + 0.5f,
                Vector3.Dot(d, r * Vector3.up) / (2f * orthographicSize) + 0.5f,
                Vector3.Dot(d, r * Vector3.forward));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Quaternion r = transform.rotation;
            return transform.position
                + r * Vector3.right * ((v.x - 0.5f) * 2f * orthographicSize * aspect)
                + r * Vector3.up * ((v.y - 0.5f) * 2f * orthographicSize)
                + r * Vector3.forward * v.z;
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z)); }
        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), transform.forward); }

        internal bool Sees(Bounds b)
        {
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z);
                Vector3 v = WorldToViewportPoint(corner);
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            return max.x >= 0f && min.x <= 1f && max.y >= 0f && min.y <= 1f && max.z >= nearClipPlane && min.z <= farClipPlane;
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        float m_alpha = 1f;
        public float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>
        /// In this stub the result is always true, and with a camera the screen point is placed at
        /// viewport depth 0 instead of being projected onto the rectangle's plane. Unity intersects
        /// the ray with that plane and returns false when there is no hit.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
