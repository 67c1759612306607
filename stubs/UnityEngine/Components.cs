// Stand-in for Unity's built-in components the scripts use. No renderer, animation or audio
// engine is rebuilt: those keep their state only, and a sound that plays is printed. The bodies and
// circle colliders are stepped by EngineLoop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public float mass = 1f;
        public Vector2 velocity;
        public bool isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force * (mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass);
        }
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public enum ForceMode { Force, Impulse }
    public enum ForceMode2D { Force, Impulse }

    /// <summary>Moves by its velocity; there is no gravity, as the camera demo has no ground.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            float scale = mode == ForceMode.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity += new Vector3(x, y, z) * scale;
        }
    }

    public class Animator : Behaviour
    {
        public string state = "";
        public readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public void SetInteger(string name, int value) { integers[name] = value; }
    }

    public class Renderer : Behaviour
    {
        public Material material;
    }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[2];

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>Music: it plays while the source is enabled.</summary>
        public bool loop;

        public void Play()
        {
            if (running && clip)
                Console.WriteLine((loop ? "music: " : "sound: ") + clip.name);
        }

        void OnEnable()
        {
            if (loop)
                Play();
        }

        void OnDisable()
        {
            if (loop && clip)
                Console.WriteLine("music: off");
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;

        /// <summary>The camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }
}
