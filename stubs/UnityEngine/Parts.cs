// Stand-in for the Unity engine's plain parts (not Unity's code): they keep their values and draw, play or
// simulate nothing. A rigidbody's forces change its velocity only.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public ContactPoint[] contacts;
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2 }

    public class Rigidbody : Component
    {
        private const float Step = 0.02f;

        public Vector3 velocity, angularVelocity;
        public float mass = 1f;
        public RigidbodyConstraints constraints;
        public bool isKinematic, useGravity = true;
        public float maxAngularVelocity = 7f, angularDrag = 0.05f;

        /// <summary>
        /// The velocity changes at once, even on a kinematic body. Unity applies a force in its
        /// next physics step and never moves a kinematic body with it.
        /// </summary>
        public void AddForce(float x, float y, float z) { velocity += new Vector3(x, y, z) * (Step / mass); }
        public void AddTorque(Vector3 torque) { angularVelocity += torque * (Step / mass); }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f)
        {
            Vector3 away = transform.position - explosionPosition + Vector3.up * upwardsModifier;
            float distance = away.magnitude;
            if (distance > explosionRadius) return;
            velocity += away.normalized * (explosionForce * (1f - distance / explosionRadius) * Step / mass);
        }
    }

    public class Animator : Behaviour { }

    public class Animation : Behaviour { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                return Player.Objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
            }
        }
    }

    public class Light : Behaviour
    {
        public Texture cookie;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        /// <summary>
        /// isPlaying stays true after Play until Stop is called. In Unity it turns false when a
        /// clip that does not loop reaches its end.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Shader : Object { }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;

        public void Emit() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
