// Stand-in for Unity's sprites, sound, text meshes, animators, particles and line renderer:
// nothing is drawn or heard; they keep their values and count what is played or emitted.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Missing art: a blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool playOnAwake = true;
        public int played;

        public void Play() => played++;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => played++;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class ParticleSystem : Component
    {
        public int emitted;
        public void Emit(int count) => emitted += count;
    }
}
