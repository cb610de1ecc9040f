// Stand-in for Unity's renderers (Renderer, SpriteRenderer, MeshRenderer, LineRenderer, TrailRenderer) and Material: they draw nothing and keep what they were given.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        /// <summary>The float last set under that name, 0 when never set.</summary>
        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out var value) ? value : 0f;
        }
    }

    public class Renderer : Component
    {
        [System.NonSerialized] Material materialField;

        public bool enabled = true;
        public int sortingOrder;

        /// <summary>This renderer's own material, made on first use, as Unity copies the shared one.</summary>
        public Material material
        {
            get { return materialField ?? (materialField = new Material()); }
            set { materialField = value; }
        }

        /// <summary>Nothing is drawn, so the bounds are a point at the object's position.</summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    /// <summary>Nothing moves a trail here, so it holds no points unless given some.</summary>
    public class TrailRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();

        public int positionCount { get { return positions.Count; } }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }
}
