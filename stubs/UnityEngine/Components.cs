// Stand-in for Unity (not Unity): the built-in components the scripts use. They keep state only: no physics
// simulation (forces change velocity, contacts come from the host), no animation graph, no sound, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);

        public void AddForce(Vector3 force, ForceMode mode) =>
            velocity = velocity + force * ((mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime) / mass);

        public void AddTorque(Vector3 torque) => angularVelocity = angularVelocity + torque * (Time.fixedDeltaTime / mass);
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual Vector3 Size => Vector3.one;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Size => size;
    }

    // The ground is flat at y = 0: a move stops there.
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion;
            isGrounded = to.y <= 0f;
            if (isGrounded) to.y = 0f;
            transform.position = to;
            velocity = (to - from) * (1f / Time.deltaTime);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) { gameObject = other; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        // The nearest active collider on the ray, each a box around its position; one that holds the origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
                foreach (Collider collider in o.components.OfType<Collider>())
                {
                    Vector3 low = o.transform.position - collider.Size * 0.5f, high = o.transform.position + collider.Size * 0.5f;
                    float enter = 0f, exit = float.MaxValue;
                    bool inside = true;
                    for (int i = 0; i < 3; i++)
                    {
                        inside &= ray.origin[i] >= low[i] && ray.origin[i] <= high[i];
                        if (Math.Abs(ray.direction[i]) < 1e-8f)
                        {
                            if (ray.origin[i] < low[i] || ray.origin[i] > high[i]) exit = -1f;
                            continue;
                        }
                        float a = (low[i] - ray.origin[i]) / ray.direction[i], b = (high[i] - ray.origin[i]) / ray.direction[i];
                        enter = Math.Max(enter, Math.Min(a, b));
                        exit = Math.Min(exit, Math.Max(a, b));
                    }
                    if (!inside && enter <= exit && enter < nearest)
                    {
                        nearest = enter;
                        hitInfo.transform = o.transform;
                    }
                }
            return hitInfo.transform != null;
        }
    }

    // Parameters and the current state. A state lasts 1 s; normalizedTime is the seconds since it began.
    public class Animator : Behaviour
    {
        // Set by the host: the state that a trigger leads to, as the controller asset would.
        public Dictionary<string, string> triggerStates = new Dictionary<string, string>();
        [NonSerialized] Dictionary<string, float> parameters = new Dictionary<string, float>();
        [NonSerialized] string state;
        [NonSerialized] float stateStart;

        public void SetBool(string name, bool value) => parameters[name] = value ? 1f : 0f;
        public bool GetBool(string name) => parameters.TryGetValue(name, out float value) && value != 0f;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void ResetTrigger(string name) { } // a trigger is used up at once or not at all: nothing waits

        // A trigger plays its state from no state only; the frame in which a state ends counts as in it.
        public void SetTrigger(string name)
        {
            if (Ended(0.001f) && triggerStates.TryGetValue(name, out string next)) Play(next);
        }

        public void Play(string stateName)
        {
            state = stateName;
            stateStart = Time.time;
        }

        bool Ended(float margin) => state == null || Time.time - stateStart >= 1f + margin;
        string CurrentState() => Ended(-0.001f) ? null : state;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(CurrentState(), Time.time - stateStart);
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
        public bool IsName(string name) => state == name;
    }

    // isPlaying holds for the clip's length after Play.
    public class AudioSource : Behaviour
    {
        public float clipLength = 1f;
        [NonSerialized] float playedAt = float.MinValue;

        public void Play() => playedAt = Time.time;
        public bool isPlaying => Time.time - playedAt < clipLength;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool emitting = true;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [NonSerialized] Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }
}
