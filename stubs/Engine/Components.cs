// Stand-in for the game engine (UnityEngine): physics queries and the built-in components, each
// keeping the state it is given. Nothing moves by itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool detectCollisions = true;

        /// <summary>Every force is taken as an impulse on a unit mass; a kinematic body is not moved by forces.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity += force;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                angularVelocity += torque;
            }
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            AddTorque(transform.rotation * torque, mode);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual float Extent { get { return 0.5f; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;

        /// <summary>
        /// Only the radius counts here, unlike Unity, where a capsule also has a height.
        /// </summary>
        internal override float Extent { get { return radius; } }
    }

    /// <summary>
    /// This box has no size: raycasts treat it as a ball of radius 0.5 around its position, unlike
    /// Unity, where a BoxCollider has a center and a size.
    /// </summary>
    public class BoxCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return EngineLoop.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        /// <summary>The enabled colliders of active objects whose position lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }

        /// <summary>Hits the nearest collider whose position lies within its extent of the ray, ahead of the
        /// origin and not around it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            // All layers are searched here, the Ignore Raycast layer included, unlike Unity, whose
            // Raycast without a mask skips that layer.
            foreach (Collider c in Colliders(-1))
            {
                Vector3 v = c.transform.position - origin;
                float along = Vector3.Dot(v, dir);
                if (along < 0 || along > maxDistance || v.magnitude <= c.Extent || (v - dir * along).magnitude > c.Extent)
                {
                    continue;
                }
                if (hitInfo.collider == null || along < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * along, distance = along };
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>Keeps its parameters; a trigger stays set and reads back through GetBool.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { bools[name] = true; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Plays a clip for its length; every clip played is kept in played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        private float endTime = -1;

        public List<AudioClip> played { get; } = new List<AudioClip>();
        public bool isPlaying { get { return Time.time < endTime; } }

        public void Play()
        {
            played.Add(clip);
            endTime = Time.time + (clip ? clip.length : 0);
        }

        public void Stop()
        {
            endTime = -1;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            played.Add(oneShot);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            // isPlaying never turns false in this stub, unlike Unity, where it clears when a
            // non-looping system ends or is stopped.
            isPlaying = true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                return EngineLoop.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Sprite : Object
    {
    }
}
