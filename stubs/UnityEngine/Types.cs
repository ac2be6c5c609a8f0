// A stand-in for the Unity engine, not the engine: its values, input, plain 2D physics, sprites,
// sound and GUI, with only the members that the game's scripts and the host use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
    public struct Vector3
    {
        /// <summary>
        /// Vector3 here keeps only x and y; Unity's also has z.
        /// </summary>
        public float x, y;

        public Vector3(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float sqrMagnitude
        {
            get { return x * x + y * y; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        public override string ToString()
        {
            return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ")";
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return Vector3.Lerp(a, b, t);
        }
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static readonly Color white = new Color(1, 1, 1);
        public static readonly Color yellow = new Color(1, 1, 0);

        public override string ToString()
        {
            return "RGB(" + r.ToString("0.0") + ", " + g.ToString("0.0") + ", " + b.ToString("0.0") + ")";
        }
    }

    public struct Bounds
    {
        public Vector3 extents;
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + width + ", " + height + ")";
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return Math.Clamp(value, min, max);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Sign(float f)
        {
            return f >= 0 ? 1 : -1;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)random.NextDouble(); }
        }

        public static float Range(float min, float max)
        {
            // value never reaches 1, so max is never returned, whereas Unity's float Range
            // includes it.
            return min + value * (max - min);
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed sixtieth of a second that is never measured, where Unity reports the real time
        /// of the last frame.
        /// </summary>
        public static float deltaTime = 1 / 60f;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum KeyCode { Alpha1 = 49, Alpha2, Alpha3, Alpha4 }

    public enum TouchPhase { Moved, Stationary }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// The host feeds it: the mouse in pixels with y up, the keys and mouse buttons that went down
    /// this frame (a KeyCode, or the button's number), and one held touch.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static HashSet<object> down = new HashSet<object>();
        public static int touchCount;
        public static Touch touch;

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(button);
        }

        public static Touch GetTouch(int index)
        {
            // The index is ignored; the one held touch is always returned.
            return touch;
        }
    }

    /// <summary>
    /// GUI y runs down from the top; a button is pressed when mouse button 0 goes down inside it.
    /// </summary>
    public static class GUI
    {
        internal static List<string> drawn = new List<string>();

        public static void Box(Rect position, string text)
        {
            drawn.Add("box " + position + ": " + text);
        }

        public static void Label(Rect position, string text)
        {
            drawn.Add("label " + position + ": " + text);
        }

        public static bool Button(Rect position, string text)
        {
            drawn.Add("button " + position + ": " + text);
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            // Unity's button reports the click when the mouse button is released over it; this one
            // reports it on the press.
            return Input.GetMouseButtonDown(0) && x >= position.x && x <= position.x + position.width && y >= position.y && y <= position.y + position.height;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = orthographicSize * 2 / Screen.height;
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unit, (position.y - Screen.height / 2f) * unit);
        }
    }

    /// <summary>
    /// A blank placeholder: a name and a size in world units.
    /// </summary>
    public class Sprite : Object
    {
        public Vector2 size;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;

        public Bounds bounds
        {
            get { return new Bounds { extents = new Vector3(sprite.size.x / 2, sprite.size.y / 2) }; }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play()
        {
            // isPlaying stays true until Stop, where Unity clears it when a non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Collider2D : Component
    {
        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D)
                (a, b) = (b, a);
            if (!(a is CircleCollider2D circle))
                return false;
            Vector3 center = a.transform.position, other = b.transform.position;
            if (b is CircleCollider2D c)
                return (center - other).sqrMagnitude < (circle.radius + c.radius) * (circle.radius + c.radius);
            Vector2 size = ((BoxCollider2D)b).size;
            var nearest = new Vector3(Mathf.Clamp(center.x, other.x - size.x / 2, other.x + size.x / 2), Mathf.Clamp(center.y, other.y - size.y / 2, other.y + size.y / 2));
            return (center - nearest).sqrMagnitude < circle.radius * circle.radius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Used for the borders only.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// velocity is only stored: nothing moves the body by it and there is no gravity, unlike
        /// Unity's physics.
        /// </summary>
        public Vector2 velocity;

        public Vector2 position
        {
            get { return transform.position; }
        }

        public void MovePosition(Vector2 position)
        {
            // The transform moves at once, where Unity applies MovePosition in the next physics
            // step.
            transform.position = position;
        }
    }

    public static class Network
    {
        public static readonly NetworkPlayer player = new NetworkPlayer();
    }

    /// <summary>
    /// This machine's address: its first IPv4 address other than loopback.
    /// </summary>
    public class NetworkPlayer
    {
        public readonly string ipAddress = NetworkInterface.GetAllNetworkInterfaces()
            .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
            .Where(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a))
            .Select(a => a.ToString()).DefaultIfEmpty("127.0.0.1").First();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene loads at the end of the frame, from the builder that the host registered.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.loading = sceneName;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
