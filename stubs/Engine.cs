// Stand-in for the Unity engine: input, time, logging, assets, audio, rendering and the inspector's
// attributes, with only the members that the scripts in src/, the example and the tests call.
// Nothing is drawn or played; the host feeds the input and sets the frame time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> pressed = new HashSet<string>();

        /// <summary>
        /// For the host: the value of an axis until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        /// <summary>
        /// For the host, once a frame: the buttons held in this frame. Those not held in the frame
        /// before count as pressed in this one.
        /// </summary>
        public static void SetButtons(params string[] buttonNames)
        {
            pressed = new HashSet<string>(buttonNames.Except(held));
            held = new HashSet<string>(buttonNames);
        }

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
    }

    public static class Time
    {
        public static float deltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Editor drawing: does nothing here.
    /// </summary>
    public static class Gizmos
    {
        public static void DrawRay(Ray ray)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }

        public float time { get; }
        public float value { get; }
    }

    /// <summary>
    /// Interpolates linearly between its keys and holds the end values outside them; with no key
    /// it gives 0.
    /// </summary>
    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys.OrderBy(k => k.time).ToArray();
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0;
            }
            Keyframe before = keys.LastOrDefault(k => k.time <= time, keys[0]);
            Keyframe after = keys.FirstOrDefault(k => k.time >= time, keys[keys.Length - 1]);
            if (after.time == before.time)
            {
                return before.value;
            }
            return before.value + (after.value - before.value) * (time - before.time) / (after.time - before.time);
        }
    }

    /// <summary>
    /// Art is not loaded here: a sprite is a blank placeholder with a name.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class ParticleSystem : Component
    {
        public TextureSheetAnimationModule textureSheetAnimation { get; } = new TextureSheetAnimationModule();

        public class TextureSheetAnimationModule
        {
            private readonly Dictionary<int, Sprite> sprites = new Dictionary<int, Sprite>();

            public void SetSprite(int index, Sprite sprite)
            {
                sprites[index] = sprite;
            }

            public Sprite GetSprite(int index)
            {
                return sprites.GetValueOrDefault(index);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAreaAttribute : PropertyAttribute
    {
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
    }
}
