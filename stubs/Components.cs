// Stand-in for Unity's built-in components (not Unity itself): they hold the values that scripts set,
// art and sound are blank named placeholders, and there is no physics beyond Engine's contact pass.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public enum RigidbodyType2D { Dynamic, Static }

    /// <summary>Holds its values; nothing moves by itself.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;

        /// <summary>One frame of force on a body of mass 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    /// <summary>An axis-aligned box: the transform's position plus offset, size times the scale.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = Vector2.one;
    }

    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        internal Collision2D(GameObject other) => gameObject = other;
    }

    /// <summary>Keeps its parameters for the host to read; it has no states and plays nothing.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out var value) && value;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out var value) ? value : 0;
        public void SetTrigger(string name) => SetBool(name, true);
        public void ResetTrigger(string name) => SetBool(name, false);
        public void SetLayerWeight(int layerIndex, float weight) { }

        internal override Component CloneTo(GameObject owner)
        {
            var copy = (Animator)base.CloneTo(owner);
            copy._bools = new Dictionary<string, bool>(_bools);
            copy._floats = new Dictionary<string, float>(_floats);
            return copy;
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object { }

    /// <summary>Remembers the clip it plays until Stop.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; private set; }
        public void PlayOneShot(AudioClip clip) => this.clip = clip;
        public void Stop() => clip = null;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }
}
