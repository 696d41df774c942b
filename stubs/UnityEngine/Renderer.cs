// Stand-in for the engine's rendering objects (Renderer, Material, Shader, Mesh, MeshFilter,
// SpriteRenderer): they hold what the scripts set; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material instance;

        public bool enabled { get; set; } = true;

        /// <summary>Each renderer has its own material, made on first read unless one was set.</summary>
        public Material material
        {
            get => instance ??= new Material((Shader)null);
            set => instance = value;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader) { }

        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Matrix4x4> globalMatrices = new Dictionary<string, Matrix4x4>();

        public static Shader Find(string name) => new Shader { name = name };

        public static void SetGlobalMatrix(string name, Matrix4x4 value) => globalMatrices[name] = value;

        public static Matrix4x4 GetGlobalMatrix(string name) => globalMatrices.TryGetValue(name, out var m) ? m : Matrix4x4.identity;
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        // Serialized, as in Unity, so a copy of a sprite keeps its tint.
        [SerializeField] private Color m_Color = Color.white;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }
    }
}
