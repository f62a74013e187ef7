// A plain stand-in for Unity's engine, not Unity: vectors, colours, the camera, box colliders and
// ray casts, the line and the sound, only as far as the game's scripts and the player call them.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A 2D vector.
    /// </summary>
    public struct Vector2
    {
        /// <summary>
        /// The coordinates.
        /// </summary>
        public float x, y;

        /// <summary>
        /// Makes a vector.
        /// </summary>
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// A 3D vector.
    /// </summary>
    public struct Vector3
    {
        /// <summary>
        /// The coordinates.
        /// </summary>
        public float x, y, z;

        /// <summary>
        /// Makes a vector.
        /// </summary>
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>
        /// Adds two vectors.
        /// </summary>
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        /// <summary>
        /// Subtracts two vectors.
        /// </summary>
        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    /// <summary>
    /// A colour with float parts from 0 to 1.
    /// </summary>
    public struct Color
    {
        /// <summary>
        /// Red, green, blue and alpha.
        /// </summary>
        public float r, g, b, a;

        /// <summary>
        /// Makes a colour.
        /// </summary>
        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Solid white.
        /// </summary>
        public static Color white { get { return new Color(1, 1, 1); } }

        /// <summary>
        /// Solid black.
        /// </summary>
        public static Color black { get { return new Color(0, 0, 0); } }

        /// <summary>
        /// Unity's yellow.
        /// </summary>
        public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }
    }

    /// <summary>
    /// A colour with byte parts.
    /// </summary>
    public struct Color32
    {
        /// <summary>
        /// Red, green, blue and alpha.
        /// </summary>
        public byte r, g, b, a;

        /// <summary>
        /// Makes a colour.
        /// </summary>
        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Converts a float colour, rounding each part.
        /// </summary>
        public static implicit operator Color32(Color c)
        {
            return new Color32(Part(c.r), Part(c.g), Part(c.b), Part(c.a));
        }

        private static byte Part(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0, 1) * 255);
        }

        /// <summary>
        /// Blends from a to b by t, clamped to 0 to 1.
        /// </summary>
        public static Color32 Lerp(Color32 a, Color32 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t), (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
        }
    }

    /// <summary>
    /// Maths on ints and floats.
    /// </summary>
    public static class Mathf
    {
        /// <summary>
        /// Rounds to the nearest int, halves to even.
        /// </summary>
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        /// <summary>
        /// The absolute value.
        /// </summary>
        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// The smaller value.
        /// </summary>
        public static int Min(int a, int b)
        {
            return Math.Min(a, b);
        }

        /// <summary>
        /// The larger value.
        /// </summary>
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }
    }

    /// <summary>
    /// A rectangle on the screen.
    /// </summary>
    public struct Rect
    {
        /// <summary>
        /// Corner and size.
        /// </summary>
        public float x, y, width, height;

        /// <summary>
        /// Makes a rectangle.
        /// </summary>
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// A ray from an origin along a direction.
    /// </summary>
    public struct Ray
    {
        /// <summary>
        /// Where the ray starts and where it goes.
        /// </summary>
        public Vector3 origin, direction;
    }

    /// <summary>
    /// What a ray met.
    /// </summary>
    public struct RaycastHit
    {
        /// <summary>
        /// The point where the ray met the collider.
        /// </summary>
        public Vector3 point;

        /// <summary>
        /// The collider met.
        /// </summary>
        public BoxCollider collider;
    }

    /// <summary>
    /// A box round its object's position, for ray casts.
    /// </summary>
    public class BoxCollider : Component
    {
        /// <summary>
        /// The box's size.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Ray casts against the box colliders of the scene.
    /// </summary>
    public static class Physics
    {
        /// <summary>
        /// Finds the nearest box of an active object that the ray meets.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            foreach (GameObject go in PlayerLoop.objects)
            {
                BoxCollider box = go.GetComponent<BoxCollider>();
                if (box == null || !go.activeInHierarchy)
                {
                    continue;
                }
                Vector3 c = go.transform.position;
                float[] centre = { c.x, c.y, c.z };
                float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                float enter = 0, exit = float.MaxValue;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    float low = centre[i] - half[i] - o[i], high = centre[i] + half[i] - o[i];
                    if (d[i] == 0)
                    {
                        if (low > 0 || high < 0)
                        {
                            exit = -1;
                        }
                        continue;
                    }
                    float t1 = low / d[i], t2 = high / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                    hit.point = new Vector3(o[0] + d[0] * enter, o[1] + d[1] * enter, o[2] + d[2] * enter);
                }
            }
            return hit.collider != null;
        }
    }

    /// <summary>
    /// The phone's screen, portrait.
    /// </summary>
    public static class Screen
    {
        /// <summary>
        /// Width in pixels.
        /// </summary>
        public static int width = 1080;

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public static int height = 1920;
    }

    /// <summary>
    /// A perspective camera looking along +z with a vertical field of view of 60 degrees.
    /// </summary>
    public class Camera : MonoBehaviour
    {
        private static readonly float tan = (float)Math.Tan(Math.PI / 6);

        /// <summary>
        /// The first camera of the loaded scene.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject found = PlayerLoop.objects.Find(o => o.activeInHierarchy && o.GetComponent<Camera>() != null);
                return found?.GetComponent<Camera>();
            }
        }

        private float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The world point shown at a screen point, p.z in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 d = Direction(p);
            return transform.position + new Vector3(d.x * p.z, d.y * p.z, p.z);
        }

        /// <summary>
        /// The ray from the camera through a screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray { origin = transform.position, direction = Direction(p) };
        }

        /// <summary>
        /// The screen point where a world point is shown; z is its distance in front.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3((d.x / d.z / tan / Aspect + 1) / 2 * Screen.width, (d.y / d.z / tan + 1) / 2 * Screen.height, d.z);
        }

        private Vector3 Direction(Vector3 p)
        {
            return new Vector3((p.x / Screen.width * 2 - 1) * tan * Aspect, (p.y / Screen.height * 2 - 1) * tan, 1);
        }
    }

    /// <summary>
    /// A line between points.
    /// </summary>
    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[2];

        /// <summary>
        /// Sets the point at index.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        /// <summary>
        /// The point at index.
        /// </summary>
        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }
    }

    /// <summary>
    /// A sound on an object; it plays only while its object is active.
    /// </summary>
    public class AudioSource : Component
    {
        /// <summary>
        /// Plays the sound.
        /// </summary>
        public void Play()
        {
            if (gameObject.activeInHierarchy)
            {
                PlayerLoop.Print("sound played: " + name);
            }
        }
    }
}
