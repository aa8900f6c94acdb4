// A plain stand-in of Unity for running these scripts outside the engine: only the members that src/
// and the start call, each doing its work plainly (objects, components, the frame loop, input, box
// colliders, rays). It is not the engine.
using System.Reflection;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion AngleAxis(float degrees, float ax, float ay, float az)
        {
            float half = degrees * MathF.PI / 360;
            return new Quaternion(ax * MathF.Sin(half), ay * MathF.Sin(half), az * MathF.Sin(half), MathF.Cos(half));
        }

        /// <summary>Turns about Z, then X, then Y, as Unity does.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, 0, 1, 0) * AngleAxis(x, 1, 0, 0) * AngleAxis(z, 0, 0, 1);
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 forward = this * new Vector3(0, 0, 1);
                Vector3 right = this * new Vector3(1, 0, 0);
                Vector3 up = this * new Vector3(0, 1, 0);
                float pitch = Degrees(MathF.Asin(Math.Clamp(-forward.y, -1, 1)));
                if (MathF.Abs(forward.y) > 0.99999f)
                {
                    return new Vector3(pitch, Degrees(MathF.Atan2(-right.z, right.x)), 0);
                }
                return new Vector3(pitch, Degrees(MathF.Atan2(forward.x, forward.z)), Degrees(MathF.Atan2(right.y, up.y)));
            }
        }

        static float Degrees(float radians)
        {
            float degrees = radians * 180 / MathF.PI;
            return (degrees + 360) % 360;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude < 1e-6f)
            {
                return identity;
            }
            return Euler(MathF.Asin(-forward.y / forward.magnitude) * 180 / MathF.PI, MathF.Atan2(forward.x, forward.z) * 180 / MathF.PI, 0);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa = 1 - t, wb = t;
            if (dot < 0.9995f)
            {
                float angle = MathF.Acos(dot);
                wa = MathF.Sin(wa * angle) / MathF.Sin(angle);
                wb = MathF.Sin(wb * angle) / MathF.Sin(angle);
            }
            Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        internal Quaternion inverse => new Quaternion(-x, -y, -z, w);

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion turned = q * new Quaternion(v.x, v.y, v.z, 0) * q.inverse;
            return new Vector3(turned.x, turned.y, turned.z);
        }
    }

    public class Object
    {
        public string name;

        /// <summary>A new object with the original's name, tag and active state and a copy of each
        /// component's field values, with no parent.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Only the object and its own components are copied here, while Unity's Instantiate
            // also copies the children. The copy's scripts also wait for a frame's Awake pass,
            // whereas Unity runs Awake on an active copy during the call.
            foreach (Component component in original.components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            return copy;
        }

        public static void Destroy(GameObject gameObject)
        {
            // The object leaves the scene list at once here; Unity destroys it after the current
            // Update loop.
            gameObject.destroyed = true;
            Engine.objects.Remove(gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub. Unity runs Awake and OnEnable during
            // SetActive(true), while here the scripts wait for a frame's Awake pass.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The newest first, as the scripts expect of the walk markers.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(found => found.tag == tag && found.activeInHierarchy).Reverse().ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    /// <summary>A child moves and turns with its parent; scale is left out.</summary>
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.inverse * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
    }

    /// <summary>A box of the given size centred on its transform, not turned with it.</summary>
    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Unity's Collider has no size. Here every collider is a box with this full width, height
        /// and depth, as BoxCollider has in Unity.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = transform.position - other.transform.position;
            return MathF.Abs(gap.x) < (size.x + other.size.x) / 2 && MathF.Abs(gap.y) < (size.y + other.size.y) / 2 && MathF.Abs(gap.z) < (size.z + other.size.z) / 2;
        }
    }

    /// <summary>An orthographic camera over a fixed screen of 600 by 600 pixels, with 0, 0 at the bottom left.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed at 600 pixels in this stub, unlike Unity, which uses the real screen size.
        /// </summary>
        const float screenWidth = 600;
        const float screenHeight = 600;
        public float orthographicSize = 5;

        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector2 pixel)
        {
            float unitsPerPixel = 2 * orthographicSize / screenHeight;
            Vector3 offset = new Vector3((pixel.x - screenWidth / 2) * unitsPerPixel, (pixel.y - screenHeight / 2) * unitsPerPixel, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (1 / direction.magnitude);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;

        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        /// <summary>Every active collider that the ray passes through, with the point where it enters.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in Engine.ActiveColliders())
            {
                Vector3 centre = collider.transform.position;
                float[] origin = { ray.origin.x - centre.x, ray.origin.y - centre.y, ray.origin.z - centre.z };
                float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] half = { collider.size.x / 2, collider.size.y / 2, collider.size.z / 2 };
                // near starts at 0, so a ray that starts inside a box hits it at the ray's own
                // origin. Unity's raycasts do not report colliders that contain the origin.
                float near = 0, far = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (MathF.Abs(direction[axis]) < 1e-6f)
                    {
                        if (MathF.Abs(origin[axis]) > half[axis])
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (-half[axis] - origin[axis]) / direction[axis];
                    float t2 = (half[axis] - origin[axis]) / direction[axis];
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near <= far)
                {
                    hits.Add(new RaycastHit { point = ray.origin + ray.direction * near, collider = collider });
                }
            }
            return hits.ToArray();
        }
    }

    public enum KeyCode
    {
        E,
        F,
        Q
    }

    public static class Input
    {
        /// <summary>The keys that go down this frame; the start fills it and the frame clears it.</summary>
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeFieldAttribute : Attribute
    {
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }

    /// <summary>The player loop: the loaded scene's objects and one frame as Unity runs it.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        static HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider trigger, Collider other)> touching = new HashSet<(Collider, Collider)>();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Each("Awake", script => awoken.Add(script));
            Each("Start", script => awoken.Contains(script) && started.Add(script));
            Each("Update", script => started.Contains(script));
            Triggers();
            if (SceneManager.pending >= 0)
            {
                objects.Clear();
                awoken.Clear();
                started.Clear();
                touching.Clear();
                SceneManager.buildIndex = SceneManager.pending;
                SceneManager.pending = -1;
                SceneManager.builders[SceneManager.buildIndex]();
            }
            Input.keysDown.Clear();
            Mouse.current.leftButton.wasPressedThisFrame = false;
        }

        static void Each(string message, Func<MonoBehaviour, bool> due)
        {
            foreach (MonoBehaviour script in objects.ToArray().SelectMany(found => found.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (script.enabled && script.gameObject.activeInHierarchy && due(script))
                {
                    Send(script, message);
                }
            }
        }

        static void Send(MonoBehaviour script, string message, params object[] arguments)
        {
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static Collider[] ActiveColliders()
        {
            return objects.Where(found => found.activeInHierarchy).SelectMany(found => found.components.OfType<Collider>()).ToArray();
        }

        /// <summary>Sends OnTriggerEnter and OnTriggerExit to both objects when a trigger and a
        /// non-trigger collider start or stop overlapping.</summary>
        static void Triggers()
        {
            Collider[] colliders = ActiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Unity sends trigger messages only when one of the two objects has a Rigidbody. This
            // stub needs none and pairs only a trigger with a non-trigger.
            foreach (Collider trigger in colliders.Where(collider => collider.isTrigger))
            {
                foreach (Collider other in colliders.Where(collider => !collider.isTrigger && collider.gameObject != trigger.gameObject))
                {
                    if (trigger.Overlaps(other))
                    {
                        now.Add((trigger, other));
                    }
                }
            }
            foreach ((Collider trigger, Collider other) in now.Except(touching).ToArray())
            {
                Tell(trigger.gameObject, "OnTriggerEnter", other);
                Tell(other.gameObject, "OnTriggerEnter", trigger);
            }
            foreach ((Collider trigger, Collider other) in touching.Except(now).ToArray())
            {
                Tell(trigger.gameObject, "OnTriggerExit", other);
                Tell(other.gameObject, "OnTriggerExit", trigger);
            }
            touching = now;
        }

        static void Tell(GameObject target, string message, Collider other)
        {
            if (target.activeInHierarchy)
            {
                foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToArray())
                {
                    Send(script, message, other);
                }
            }
        }
    }
}
