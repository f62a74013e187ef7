// A plain stand-in for Unity's engine, not Unity: the UI controls, their events and the mesh
// that a mesh effect colours, only as far as the game's scripts and the player call them.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// A listener with no argument.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A listener with one argument.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// An event with no argument.
    /// </summary>
    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        /// <summary>
        /// Adds a listener.
        /// </summary>
        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        /// <summary>
        /// Calls every listener.
        /// </summary>
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    /// <summary>
    /// An event with one argument.
    /// </summary>
    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        /// <summary>
        /// Adds a listener.
        /// </summary>
        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        /// <summary>
        /// Calls every listener with arg0.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// A vertex of a UI mesh.
    /// </summary>
    public struct UIVertex
    {
        /// <summary>
        /// Where the vertex is.
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// The vertex's colour.
        /// </summary>
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A label.
    /// </summary>
    public class Text : MonoBehaviour
    {
        /// <summary>
        /// What it reads.
        /// </summary>
        public string text = string.Empty;

        /// <summary>
        /// Its colour.
        /// </summary>
        public Color color = Color.white;

        /// <summary>
        /// The height the text needs: 40 a line.
        /// </summary>
        public float preferredHeight { get { return text.Split('\n').Length * 40f; } }
    }

    /// <summary>
    /// A button.
    /// </summary>
    public class Button : MonoBehaviour
    {
        /// <summary>
        /// Fired when it is pressed.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>
    /// An on/off switch.
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        private bool on = true;

        /// <summary>
        /// Fired when isOn changes.
        /// </summary>
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>
        /// Whether it is on; a change fires onValueChanged.
        /// </summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on != value)
                {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>
    /// A list to pick one item from.
    /// </summary>
    public class Dropdown : MonoBehaviour
    {
        private int current;

        /// <summary>
        /// The items' labels.
        /// </summary>
        public List<string> options = new List<string>();

        /// <summary>
        /// Whether a finger may pick an item.
        /// </summary>
        public bool interactable = true;

        /// <summary>
        /// Fired with the new index when value changes.
        /// </summary>
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        /// <summary>
        /// The index of the picked item; a change fires onValueChanged.
        /// </summary>
        public int value
        {
            get { return current; }
            set
            {
                if (current != value)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>
    /// The vertices of a UI mesh.
    /// </summary>
    public class VertexHelper
    {
        private List<UIVertex> vertices = new List<UIVertex>();

        /// <summary>
        /// The number of vertices.
        /// </summary>
        public int currentVertCount { get { return vertices.Count; } }

        /// <summary>
        /// Adds a vertex, as a control does when it builds its mesh.
        /// </summary>
        public void AddVert(UIVertex vertex)
        {
            vertices.Add(vertex);
        }

        /// <summary>
        /// Copies the vertices into stream.
        /// </summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.AddRange(vertices);
        }

        /// <summary>
        /// Reads the vertex at index.
        /// </summary>
        public void PopulateUIVertex(ref UIVertex vertex, int index)
        {
            vertex = vertices[index];
        }

        /// <summary>
        /// Replaces the vertex at index.
        /// </summary>
        public void SetUIVertex(UIVertex vertex, int index)
        {
            vertices[index] = vertex;
        }
    }

    /// <summary>
    /// An effect that changes a control's mesh.
    /// </summary>
    public abstract class BaseMeshEffect : MonoBehaviour
    {
        /// <summary>
        /// Changes the mesh.
        /// </summary>
        public abstract void ModifyMesh(VertexHelper helper);

        /// <summary>
        /// True while enabled on an active object.
        /// </summary>
        public bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
