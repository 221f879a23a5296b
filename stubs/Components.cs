// Stand-in for the Unity engine, not the engine: components that only hold what the scripts set
// (renderers, sprites, materials, audio, particles, animator states, the camera, UI, text and
// lights). Nothing is drawn or played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetColor(string name, Color value) { values[name] = value; }
        public Color GetColor(string name) { return values.TryGetValue(name, out object v) ? (Color)v : default; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public Texture GetTexture(string name) { return values.TryGetValue(name, out object v) ? (Texture)v : null; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return values.TryGetValue(name, out object v) ? (float)v : 0; }

        // A clone's own material starts with the same values.
        internal static Material CopyOf(Material material)
        {
            if (material == null)
            {
                return null;
            }
            Material copy = new Material();
            foreach (KeyValuePair<string, object> pair in material.values)
            {
                copy.values[pair.Key] = pair.Value;
            }
            return copy;
        }
    }

    public class Renderer : Component
    {
        private Material ownMaterial;

        public Material material
        {
            // A blank Material is made on first read, while Unity gives an instance copied from
            // the renderer's shared material, with its shader and values.
            get { return ownMaterial ??= new Material(); }
            set { ownMaterial = value; }
        }

        internal override Component CloneFor(GameObject go)
        {
            Renderer copy = (Renderer)base.CloneFor(go);
            copy.ownMaterial = Material.CopyOf(ownMaterial);
            return copy;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class AudioSource : Behaviour
    {
        private float level = 1;
        public bool isPlaying;

        public float volume
        {
            get { return level; }
            set { level = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            // isPlaying stays true once set, since nothing plays and no clip ends; in Unity it
            // turns false when the clip finishes.
            isPlaying = true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float playbackSpeed = 1;
    }

    // No controller asset: SetTrigger makes the trigger's name the current state, and Play sets
    // the state directly. The host may give a trigger a clip (Engine.Clip): the trigger then enters
    // the clip's state, the clip's events are called on the object's scripts as its time passes,
    // and the entry state ("") comes back once its length has passed.
    public class Animator : Behaviour
    {
        private string state = "";
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        private Clip playing;
        private float clipTime;

        internal sealed class Clip
        {
            internal string state;
            internal float length;
            internal (float time, string method)[] events;
        }

        public void SetTrigger(string name)
        {
            clips.TryGetValue(name, out playing);
            state = playing == null ? name : playing.state;
            clipTime = 0;
        }

        public void Play(string stateName)
        {
            state = stateName;
            playing = null;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(state);
        }

        // Steps the playing clip after Update.
        internal void StepClip(float deltaTime)
        {
            if (playing == null)
            {
                return;
            }
            float from = clipTime;
            clipTime += deltaTime;
            foreach (var (time, method) in playing.events)
            {
                if (time >= from && time < clipTime)
                {
                    Engine.Send(gameObject, method);
                }
            }
            if (playing != null && clipTime >= playing.length)
            {
                state = "";
                playing = null;
            }
        }

        internal override Component CloneFor(GameObject go)
        {
            Animator copy = (Animator)base.CloneFor(go);
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name)
        {
            // Only the exact state name matches here; Unity's IsName also accepts the
            // layer-qualified path, such as "Base Layer.attakUp".
            return state == name;
        }
    }

    // An orthographic view of size 5 around the camera, on a 1920x1080 screen.
    public class Camera : Behaviour
    {
        public static Camera main
        {
            // The Camera component's enabled flag is not checked here, while Unity's Camera.main
            // takes only an enabled camera tagged MainCamera.
            get { return Engine.Live().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float halfHeight = 5;
            float halfWidth = halfHeight * 1920f / 1080f;
            // Unity uses the real screen size, the camera's orthographicSize and its rotation;
            // here the size is fixed and rotation is ignored.
            return new Vector3(centre.x + (position.x / 1920f * 2 - 1) * halfWidth, centre.y + (position.y / 1080f * 2 - 1) * halfHeight, centre.z + position.z);
        }
    }

    // The engine's editor drawing: draws nothing here.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float fill = 1;
        private Material ownMaterial;
        public Sprite sprite;
        public float alphaHitTestMinimumThreshold;
        public Vector2 size;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public Material material
        {
            get { return ownMaterial ??= new Material(); }
            set { ownMaterial = value; }
        }

        // Takes the sprite texture's size.
        public void SetNativeSize()
        {
            size = new Vector2(sprite.texture.width, sprite.texture.height);
        }

        internal override Component CloneFor(GameObject go)
        {
            Image copy = (Image)base.CloneFor(go);
            copy.ownMaterial = Material.CopyOf(ownMaterial);
            return copy;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float pointLightOuterRadius;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public int value;
    }
}
