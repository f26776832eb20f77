// Engine stand-in: the engine's built-in components that src/ uses (animator, audio, sprite,
// camera, 2D trigger collider) and UnityEngine.UI / .Events, kept as plain state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Experimental.Director
{
	public class DirectorPlayer : Behaviour
	{
		internal bool stopped;
		public void Stop() { stopped = true; }
	}
}

namespace UnityEngine
{
	/// <summary>A controller read from the "animators" data file under Resources.</summary>
	public class RuntimeAnimatorController : Object
	{
		public class State
		{
			public string name, speedParameter;
			public float length;
			public bool loop;
			public List<(float time, string method)> events = new List<(float, string)>();
		}
		public List<State> states = new List<State>();
	}

	/// <summary>
	/// Reads Resources/animators: "[Name]" starts a controller, then one state a line:
	/// "state length loop|once [*speedParameter] [time:Method ...]"; the first state is the default.
	/// </summary>
	internal static class AnimatorData
	{
		internal static Dictionary<string, RuntimeAnimatorController> controllers;
		internal static RuntimeAnimatorController Find(string name)
		{
			if (controllers == null)
			{
				controllers = new Dictionary<string, RuntimeAnimatorController>();
				RuntimeAnimatorController current = null;
				foreach (string raw in ((TextAsset)Resources.Load("animators")).text.Split('\n'))
				{
					string line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					if (line.StartsWith("["))
					{
						current = new RuntimeAnimatorController { name = line.Trim('[', ']') };
						controllers[current.name] = current;
						continue;
					}
					string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					RuntimeAnimatorController.State state = new RuntimeAnimatorController.State
					{
						name = parts[0], length = float.Parse(parts[1], CultureInfo.InvariantCulture), loop = parts[2] == "loop"
					};
					foreach (string p in parts.Skip(3))
					{
						if (p.StartsWith("*")) state.speedParameter = p.Substring(1);
						else
						{
							string[] e = p.Split(':');
							state.events.Add((float.Parse(e[0], CultureInfo.InvariantCulture), e[1]));
						}
					}
					current.states.Add(state);
				}
			}
			return controllers.TryGetValue(name, out RuntimeAnimatorController c) ? c : null;
		}
	}

	public class Animator : Experimental.Director.DirectorPlayer
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		RuntimeAnimatorController.State state;
		float stateTime;
		bool fresh;

		/// <summary>The state now playing, for the host to show.</summary>
		public string currentState { get { return state?.name; } }

		void OnEnable()
		{
			if (runtimeAnimatorController != null && runtimeAnimatorController.states.Count > 0)
				Begin(runtimeAnimatorController.states[0], 0);
		}
		public void Play(string stateName) { Play(stateName, 0, 0); }
		/// <summary>
		/// The layer is ignored and an unknown state name is dropped silently, where Unity logs a
		/// warning for a state it cannot find.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			RuntimeAnimatorController.State s = runtimeAnimatorController?.states.FirstOrDefault(x => x.name == stateName);
			if (s != null) Begin(s, normalizedTime * s.length);
		}
		void Begin(RuntimeAnimatorController.State s, float time) { state = s; stateTime = time; fresh = true; stopped = false; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }

		internal void Advance(float dt)
		{
			if (state == null || stopped) return;
			RuntimeAnimatorController.State s = state;
			float speed = s.speedParameter == null ? 1 : GetFloat(s.speedParameter);
			float from = fresh ? -1e-6f : stateTime, to = stateTime + dt * speed;
			fresh = false;
			if (!s.loop && to > s.length) to = s.length;
			stateTime = to;
			foreach ((float time, string method) e in s.events)
			{
				if (state != s || !isActiveAndEnabled) return;
				bool passed = s.loop && s.length > 0
					? Passed(from, to, e.time, s.length)
					: from < e.time && e.time <= to;
				if (passed) Engine.SendMessage(gameObject, e.method);
			}
			if (state == s && s.loop && s.length > 0 && stateTime >= s.length) stateTime %= s.length;
		}
		static bool Passed(float from, float to, float t, float length)
		{
			for (float k = (float)Math.Floor(Math.Max(from, 0) / length) * length; k <= to; k += length)
				if (from < k + t && k + t <= to) return true;
			return false;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute, playOnAwake = true;
		/// <summary>
		/// Nothing is heard and no clip ever ends, so isPlaying stays true until Stop or Pause,
		/// unlike Unity, where it turns false once a non-looping clip finishes.
		/// </summary>
		public bool isPlaying { get; private set; }
		bool paused;
		void OnEnable() { if (playOnAwake) isPlaying = true; }
		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) { isPlaying = true; paused = false; } }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public bool flipX;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	/// <summary>A box trigger of the given size around its object's world position (x and y).</summary>
	public class Collider2D : Behaviour
	{
		public Vector3 size = Vector3.one;
		internal bool Overlaps(Collider2D o)
		{
			Vector3 a = transform.position, b = o.transform.position;
			// Rotation, scale and any offset are ignored, and boxes that only touch do not count;
			// Unity's BoxCollider2D scales its size with the transform.
			return Math.Abs(a.x - b.x) < (size.x + o.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + o.size.y) / 2;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		/// <summary>Listeners set as the editor would: a target object and a method name, copied by Instantiate.</summary>
		public readonly List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();
		internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
		{
			UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach ((Object target, string method, object argument) p in persistent)
				copy.persistent.Add((map.TryGetValue(p.target, out Object m) ? m : p.target, p.method, p.argument));
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void AddPersistent(Object target, string method, object argument = null) { persistent.Add((target, method, argument)); }
		public void Invoke()
		{
			foreach ((Object target, string method, object argument) p in persistent.ToArray())
			{
				if (p.target == null) continue;
				if (p.target is GameObject go)
				{
					// On a GameObject target only SetActive is carried out and any other method is
					// skipped, while Unity can call any public method chosen for a persistent
					// listener.
					if (p.method == "SetActive") go.SetActive((bool)p.argument);
				}
				else if (p.argument == null) Engine.Call((Component)p.target, p.method);
				else Engine.Call((Component)p.target, p.method, p.argument);
			}
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : MonoBehaviour
	{
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}
