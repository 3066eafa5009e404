// Stand-in for Unity's physics and navigation (UnityEngine, Unity 5 API): axis-aligned box colliders, ray casts,
// overlap queries with layer masks, and a NavMeshAgent that moves straight to its destination on the surface
// that the host bakes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class Collider : Component
    {
        bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 half = size / 2f;
            Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z)));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return BoxBounds(transform, center, size); } }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset = Vector2.zero;
        public Vector2 size = Vector2.one;
        public override Bounds bounds { get { return Collider.BoxBounds(transform, offset, new Vector3(size.x, size.y, 0f)); } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;

        static IEnumerable<Collider> Live(int layerMask)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled) yield return c;
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Live(layerMask))
            {
                // A ray that starts inside a collider's bounds hits it here at distance 0, unlike
                // Unity, whose raycasts do not detect colliders that contain the ray's origin.
                if (!c.bounds.IntersectRay(ray, out float d)) continue;
                d = Mathf.Max(d, 0f);
                if (d > maxDistance || (found && d >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return found;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(ray, out RaycastHit hit, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit hit, maxDistance, layerMask);
        }

        /// <summary>The object whose collider (3D or 2D) the ray meets first: where OnMouse messages go.</summary>
        internal static GameObject MouseTarget(Ray ray)
        {
            GameObject target = null;
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy || (DefaultRaycastLayers & (1 << go.layer)) == 0) continue;
                IEnumerable<Bounds> boxes = go.GetComponents<Collider>().Where(c => c.enabled).Select(c => c.bounds)
                    .Concat(go.GetComponents<Collider2D>().Where(c => c.enabled).Select(c => c.bounds));
                foreach (Bounds b in boxes)
                    if (b.IntersectRay(ray, out float d) && d < nearest) { nearest = d; target = go; }
            }
            return target;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Live(layerMask).Where(c => (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }

        /// <summary>
        /// The orientation argument is ignored and the box is tested as axis-aligned against each
        /// collider's axis-aligned bounds, unlike Unity, which checks the rotated box against the
        /// actual collider shapes.
        /// </summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layermask = DefaultRaycastLayers)
        {
            Bounds box = new Bounds(center, halfExtents * 2f);
            return Live(layermask).Any(c => c.bounds.Intersects(box));
        }
    }

    #region Navigation
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        [NonSerialized] Vector3 m_destination;
        [NonSerialized] bool m_has_path;
        [NonSerialized] Vector3 m_velocity;

        public Vector3 velocity { get { return m_velocity; } }
        public float remainingDistance { get { return m_has_path ? Vector3.Distance(transform.position, m_destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            m_destination = NavMesh.OnSurface(target);
            m_has_path = true;
            return true;
        }

        internal override void EngineDisable() { m_velocity = Vector3.zero; }

        internal override void EngineUpdate()
        {
            m_velocity = Vector3.zero;
            if (!m_has_path) return;
            Vector3 position = transform.position;
            Vector3 to = m_destination - position;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= 0.001f) return;
            Vector3 next = Vector3.MoveTowards(position, m_destination, step);
            if (Time.deltaTime > 0f) m_velocity = (next - position) / Time.deltaTime;
            transform.position = next;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            // The agent snaps straight to face its travel direction within a single update, unlike
            // Unity, which turns the agent gradually at its angularSpeed.
            if (flat.sqrMagnitude > 0.0001f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public class NavMeshObstacle : Behaviour { }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];
        public Vector3[] corners { get { return m_corners; } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        static Collider[] surfaces = new Collider[0];

        /// <summary>Host call, as baking in the editor: agents walk on the tops of these colliders and stop at their edges.</summary>
        public static void Bake(params Collider[] walkable) { surfaces = walkable; }

        /// <summary>The nearest point of the baked surface (a target off it stops at its edge); unchanged when nothing is baked.</summary>
        internal static Vector3 OnSurface(Vector3 p)
        {
            Bounds[] tops = surfaces.Where(c => c != null && c.enabled).Select(c => c.bounds).ToArray();
            if (tops.Length == 0) return p;
            Bounds b = tops.OrderBy(t => (t.ClosestPoint(p) - p).sqrMagnitude).First();
            return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), b.max.y, Mathf.Clamp(p.z, b.min.z, b.max.z));
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // The path is always reported as complete, with two corners running straight from
            // source to target; areaMask and the baked surfaces play no part. Unity searches the
            // baked navmesh and can return a partial or invalid path.
            path.m_corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
    #endregion
}
