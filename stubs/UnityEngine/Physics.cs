// Stand-in for Unity (UnityEngine): physics on axis-aligned boxes, cameras and renderers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public virtual Bounds bounds => Physics.Box(transform, center, size);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public override Bounds bounds => Physics.Box(transform, center, Vector3.one * (2 * radius));
    }

    public class Rigidbody : Component
    {
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;

        // Upright whatever the rotation, like the capsule it stands for.
        public override Bounds bounds
        {
            get
            {
                Vector3 half = Vector3.Scale(new Vector3(radius, height / 2, radius), transform.lossyScale);
                Vector3 c = transform.TransformPoint(center);
                return new Bounds { min = c - half, max = c + half };
            }
        }

        // Moves axis by axis and stops at the face of a solid collider of another object.
        public void Move(Vector3 motion)
        {
            // Unlike Unity's Move, which returns CollisionFlags and climbs slopes and steps, this
            // one returns nothing and only stops at faces.
            Transform root = transform.root;
            for (int axis = 0; axis < 3; axis++)
            {
                float d = motion[axis];
                Bounds a = bounds;
                foreach (Collider other in Physics.Colliders().Where(o => !o.isTrigger && o.transform.root != root))
                {
                    Bounds b = other.bounds;
                    if (d != 0 && Physics.Overlap(a, b, axis))
                    {
                        if (d > 0 && a.max[axis] <= b.min[axis] + 0.01f)
                        {
                            d = Math.Min(d, b.min[axis] - a.max[axis]);
                        }
                        if (d < 0 && a.min[axis] >= b.max[axis] - 0.01f)
                        {
                            d = Math.Max(d, b.max[axis] - a.min[axis]);
                        }
                    }
                }
                Vector3 step = Vector3.zero;
                step[axis] = d;
                transform.position = transform.position + step;
            }
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders() => EngineHost.Live<Collider>(false).Where(c => c.enabled);

        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = min * -1;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = t.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
                for (int k = 0; k < 3; k++)
                {
                    min[k] = Math.Min(min[k], corner[k]);
                    max[k] = Math.Max(max[k], corner[k]);
                }
            }
            return new Bounds { min = min, max = max };
        }

        // Overlap on every axis but the one left out (-1 leaves none out); touching faces do not overlap.
        internal static bool Overlap(Bounds a, Bounds b, int except = -1)
        {
            for (int k = 0; k < 3; k++)
            {
                if (k != except && (a.max[k] <= b.min[k] || a.min[k] >= b.max[k]))
                {
                    return false;
                }
            }
            return true;
        }

        static bool Moving(Collider c) => c.GetComponentInParent<CharacterController>() != null || c.GetComponentInParent<Rigidbody>() != null;

        // New and ended overlaps between colliders of different objects, one of them moving.
        internal static void Step()
        {
            Collider[] all = Colliders().ToArray();
            Bounds[] boxes = all.Select(c => c.bounds).ToArray();
            bool[] moving = all.Select(Moving).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    if ((moving[i] || moving[j]) && all[i].transform.root != all[j].transform.root && Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Where(p => !touching.Contains(p)).ToArray())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Tell(a, "OnTriggerEnter", b);
                    Tell(b, "OnTriggerEnter", a);
                }
                else
                {
                    Tell(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                    Tell(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                }
            }
            // Only trigger exits are sent here. Unity also sends OnCollisionExit and the Stay
            // messages, which this stub never sends.
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && (p.Item1.isTrigger || p.Item2.isTrigger)).ToArray())
            {
                Tell(a, "OnTriggerExit", b);
                Tell(b, "OnTriggerExit", a);
            }
            touching = now;
        }

        static void Tell(Collider c, string message, object argument)
        {
            foreach (MonoBehaviour mb in c.gameObject.GetComponents<MonoBehaviour>().Where(mb => mb.awoken && !mb.destroyed))
            {
                EngineHost.Call(mb, message, argument);
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds;
                // Because near starts at 0, a ray that starts inside a box hits it at distance 0.
                // Unity instead skips colliders that hold the origin.
                float near = 0, far = maxDistance;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    if (Math.Abs(ray.direction[k]) < 1e-6f)
                    {
                        far = ray.origin[k] < b.min[k] || ray.origin[k] > b.max[k] ? -1 : far;
                        continue;
                    }
                    float t1 = (b.min[k] - ray.origin[k]) / ray.direction[k], t2 = (b.max[k] - ray.origin[k]) / ray.direction[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (!found || near < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, transform = c.transform, collider = c };
                }
            }
            return found;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().Any(c =>
            {
                Bounds b = c.bounds;
                // This tests against the world box, not against the collider's own shape as Unity
                // does.
                Vector3 nearest = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
                return (layerMask & (1 << c.gameObject.layer)) != 0 && (nearest - position).magnitude <= radius;
            });
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        // A perspective projection onto an 800 x 600 screen.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float t = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) / 300;
            return new Ray(transform.position, transform.rotation * new Vector3((pos.x - 400) * t, (pos.y - 300) * t, 1));
        }
    }

    public class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material own;
        public Material material => own ?? (own = new Material());

        public Bounds bounds
        {
            get
            {
                Vector3[] v = GetComponent<MeshFilter>()?.mesh?.vertices;
                if (v == null || v.Length == 0)
                {
                    return Physics.Box(transform, Vector3.zero, Vector3.one);
                }
                Vector3 min = new Vector3(v.Min(p => p.x), v.Min(p => p.y), v.Min(p => p.z)), max = new Vector3(v.Max(p => p.x), v.Max(p => p.y), v.Max(p => p.z));
                return Physics.Box(transform, (min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public void GetVertices(List<Vector3> list)
        {
            list.Clear();
            list.AddRange(vertices);
        }

        public void GetNormals(List<Vector3> list)
        {
            list.Clear();
            list.AddRange(normals);
        }
    }
}
