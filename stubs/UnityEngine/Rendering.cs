// Stand-in for Unity's rendering and audio types. Nothing is drawn or heard: renderers, materials,
// textures, text meshes, GUI textures and immediate-mode GUI keep their state; audio sources keep
// what plays and for how long (a clip plays for its length unless it loops).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null when no shader of that name
        /// exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGB24, RGBA32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "Material" : shader.name; }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; name = source.name + " (Instance)"; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        private Material[] shared = new Material[0];
        private bool instanced;

        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }
        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { sharedMaterials = new[] { value }; } }

        /// <summary>The renderer's own copies, made on first use, as in Unity.</summary>
        public Material[] materials { get { MakeOwn(); return (Material[])shared.Clone(); } }
        public Material material { get { MakeOwn(); return shared.Length > 0 ? shared[0] : null; } }

        private void MakeOwn()
        {
            if (instanced) return;
            for (int i = 0; i < shared.Length; i++) if (shared[i] != null) shared[i] = new Material(shared[i]);
            instanced = true;
        }

        internal override void AfterCopy() { instanced = false; }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
    }

    public class GUITexture : Behaviour
    {
    }

    /// <summary>Immediate-mode GUI: what is drawn in a frame is kept, with its matrix.</summary>
    public static class GUI
    {
        internal static readonly List<KeyValuePair<Rect, Matrix4x4>> drawn = new List<KeyValuePair<Rect, Matrix4x4>>();

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<Rect, Matrix4x4>(position, matrix)); }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            System.Numerics.Matrix4x4 turn = System.Numerics.Matrix4x4.CreateRotationZ(angle * Mathf.Deg2Rad, new System.Numerics.Vector3(pivotPoint.x, pivotPoint.y, 0f));
            GUI.matrix = new Matrix4x4 { m = turn * GUI.matrix.m };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float minDistance = 1f;
        public float dopplerLevel = 1f;
        private float startedAt = -1f;

        /// <summary>The clips played, in order, one shots included.</summary>
        public readonly List<AudioClip> Played = new List<AudioClip>();

        public bool isPlaying { get { return clip != null && startedAt >= 0f && (loop || Time.time - startedAt < clip.length); } }

        public void Play() { startedAt = Time.time; Played.Add(clip); }
        public void PlayOneShot(AudioClip oneShot) { Played.Add(oneShot); }
        public void Stop() { startedAt = -1f; }
    }
}
