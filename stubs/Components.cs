// Stand-in for the Unity engine, not Unity's code: the components, assets and services that src/
// and the start call. No physics engine or renderer: they keep what is set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        /// <summary>
        /// The scene's camera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType(typeof(Camera)) as Camera;

        /// <summary>
        /// Orthographic: the screen point's x and y as world x and y, along the camera's forward.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(new Vector3(pos.x, pos.y, transform.position.z), transform.forward);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public RigidbodyConstraints constraints;
    }

    public enum RigidbodyConstraints
    {
        None,
        FreezePositionZ
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Component
    {
        /// <summary>
        /// Width and height; z is not used.
        /// </summary>
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y));
            }
        }
    }

    /// <summary>
    /// A hit as the host delivers it: the other object and one contact point.
    /// </summary>
    public class Collision
    {
        public Collision(GameObject other, Vector3 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = point } };
        }

        public GameObject gameObject { get; }
        public ContactPoint[] contacts { get; }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class ParticleSystem : Component
    {
        Color color;

        /// <summary>
        /// Particles emitted so far; none ever dies here.
        /// </summary>
        public int particleCount { get; private set; }

        public MainModule main => new MainModule(this);

        public void Emit(int count)
        {
            particleCount += count;
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Color startColor
            {
                get => system.color;
                set => system.color = value;
            }
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public float spatialBlend;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Font : Object
    {
        public Material material;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public float widthMultiplier = 1;
        public Color startColor, endColor;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] points)
        {
            Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TextMesh : Component
    {
        public string text;
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color;
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// What was drawn, as boxes: a sphere of radius r as a box of side 2r.
        /// </summary>
        public static readonly List<Bounds> drawn = new List<Bounds>();

        public static void DrawCube(Vector3 center, Vector3 size)
        {
            drawn.Add(new Bounds(center, size));
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            drawn.Add(new Bounds(center, Vector3.one * (2 * radius)));
        }
    }

    public static class Input
    {
        /// <summary>
        /// What the host holds down this frame: "mouse0", a KeyCode's name or a button's name.
        /// </summary>
        public static readonly HashSet<string> held = new HashSet<string>();
        static HashSet<string> last = new HashSet<string>();

        /// <summary>
        /// Set by the host.
        /// </summary>
        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
        public static bool GetMouseButtonDown(int button) => Down("mouse" + button);
        public static bool GetMouseButtonUp(int button) => last.Contains("mouse" + button) && !held.Contains("mouse" + button);
        public static bool GetKeyDown(KeyCode key) => Down(key.ToString());
        public static bool GetButtonDown(string buttonName) => Down(buttonName);

        static bool Down(string name) => held.Contains(name) && !last.Contains(name);

        internal static void EndFrame()
        {
            last = new HashSet<string>(held);
        }
    }

    public enum KeyCode
    {
        F9
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    /// <summary>
    /// Kept for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static void SetFloat(string key, float value)
        {
            floats[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0) => floats.TryGetValue(key, out float value) ? value : defaultValue;
    }

    public class HideInInspector : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Button : Component
    {
    }
}

namespace UnityEngine.SceneManagement
{
    using System.Linq;

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        /// <summary>
        /// The code that builds each level, by name: the host registers them, as scene files would be.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the named level, then raises
        /// sceneLoaded.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.scene.Where(go => go.transform.parent == null && !go.kept).ToList().ForEach(go => go.Kill());
            active = new Scene { name = sceneName };
            scenes[sceneName]();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
        public float fontSize;
        public TextAlignmentOptions alignment;
        public UnityEngine.Color color;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public enum TextAlignmentOptions
    {
        Center
    }
}
