// A stand-in for the Unity engine, written for this project: maths, rendering, animation, audio,
// 2D physics and UI values, as far as the game uses them. It is not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z = 0f)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero => new Vector3(0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);

        public static float Distance(Vector3 _a, Vector3 _b) => (_a - _b).magnitude;

        public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDistance)
        {
            var gap = _target - _current;
            float distance = gap.magnitude;
            return distance <= _maxDistance ? _target : _current + gap * (_maxDistance / distance);
        }

        /// <summary>
        /// A critically damped spring that closes the gap in about _smoothTime seconds.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 _current, Vector3 _target, ref Vector3 _velocity, float _smoothTime)
        {
            // Unity's SmoothDamp raises smoothTime to a small minimum, caps the speed and stops on
            // the target rather than passing it; this stub does none of these and works the step
            // straight from the given smoothTime.
            float omega = 2f / _smoothTime;
            float k = omega * Time.deltaTime;
            float decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            var change = _current - _target;
            var temp = (_velocity + change * omega) * Time.deltaTime;
            _velocity = (_velocity - temp * omega) * decay;
            return _target + (change + temp) * decay;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float _r, float _g, float _b, float _a = 1f)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color black => new Color(0f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int _value) => new LayerMask { value = _value };
    }

    public static class Mathf
    {
        public static int RoundToInt(float _f) => (int)Math.Round(_f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Unity's float Range can return the max itself; here NextDouble keeps the result below
        /// _max whenever _min is less than _max.
        /// </summary>
        public static float Range(float _min, float _max) => _min + (float)random.NextDouble() * (_max - _min);

        /// <summary>
        /// The max is left out.
        /// </summary>
        public static int Range(int _min, int _max) => random.Next(_min, _max);
    }

    public static class Debug
    {
        public static void Log(object _message) => Console.Error.WriteLine(_message);
        public static void LogException(Exception _exception) => Console.Error.WriteLine(_exception);
    }

    public class SpriteRenderer : Behaviour { }

    /// <summary>
    /// An orthographic camera.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Unity works the aspect out from the screen unless a script sets it; here it is a plain
        /// field that stays at 16:9 until a caller changes it.
        /// </summary>
        public float aspect = 16f / 9f;

        public Vector3 ViewportToWorldPoint(Vector3 _point)
        {
            var centre = transform.position;
            return new Vector3(centre.x + (_point.x - 0.5f) * 2f * orthographicSize * aspect, centre.y + (_point.y - 0.5f) * 2f * orthographicSize, centre.z + _point.z);
        }
    }

    /// <summary>
    /// Integer parameters, and clips whose events call methods on the object's scripts.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>
        /// Scene data: the events of each clip by time; "" is the clip that plays from Rebind, the
        /// others play on their trigger.
        /// </summary>
        public Dictionary<string, (float time, string method, string argument)[]> clips = new Dictionary<string, (float, string, string)[]>();
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        string clip = "";
        float clipTime;
        int nextEvent;

        public int GetInteger(string _name) => integers.TryGetValue(_name, out int value) ? value : 0;

        public void SetInteger(string _name, int _value)
        {
            integers[_name] = _value;
        }

        public void SetTrigger(string _name)
        {
            if (clip != _name && clips.ContainsKey(_name))
                Play(_name);
        }

        public void Rebind()
        {
            integers.Clear();
            Play("");
        }

        void Play(string _clip)
        {
            clip = _clip;
            clipTime = 0f;
            nextEvent = 0;
        }

        internal void Tick()
        {
            if (!enabled || !clips.TryGetValue(clip, out var events))
                return;
            clipTime += Time.deltaTime;
            while (enabled && nextEvent < events.Length && events[nextEvent].time <= clipTime + 0.0001f)
            {
                var fired = events[nextEvent++];
                Engine.SendAll(gameObject, fired.method, fired.argument);
            }
        }
    }

    public class AudioClip : Object
    {
        public string name;
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool played;
        float startedAt;
        readonly List<(AudioClip clip, float endsAt)> oneShots = new List<(AudioClip, float)>();

        public bool isPlaying => played && clip != null && (loop || Time.time < startedAt + clip.length);

        /// <summary>
        /// The one-shot sounds still playing.
        /// </summary>
        public IEnumerable<AudioClip> sounds => oneShots.FindAll(_s => _s.endsAt > Time.time).ConvertAll(_s => _s.clip);

        public void Play()
        {
            played = true;
            startedAt = Time.time;
        }

        public void PlayOneShot(AudioClip _clip)
        {
            oneShots.Add((_clip, Time.time + _clip.length));
        }
    }

    /// <summary>
    /// A circle on the XY plane.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;

        internal bool Touches(Vector3 _centre, float _radius) => Vector3.Distance(transform.position, _centre) < radius + _radius;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector3 _point, float _radius, LayerMask _mask) =>
            Engine.Live<Collider2D>().Find(_c => _c.enabled && (_mask.value & 1 << _c.gameObject.layer) != 0 && _c.Touches(_point, _radius));
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;

        /// <summary>
        /// Scene data: what a tap calls.
        /// </summary>
        public Action onClick;
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        public Action<float> onValueChanged;
        float current;

        /// <summary>
        /// Clamped, rounded for whole numbers; a change calls onValueChanged.
        /// </summary>
        public float value
        {
            get => current;
            set
            {
                float next = Math.Clamp(wholeNumbers ? (float)Math.Round(value) : value, minValue, maxValue);
                if (next == current)
                    return;
                current = next;
                onValueChanged?.Invoke(next);
            }
        }
    }

    public class InputField : Behaviour
    {
        public Action<string> onValueChanged;
        string current = "";

        public string text
        {
            get => current;
            set
            {
                if (value == current)
                    return;
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}
