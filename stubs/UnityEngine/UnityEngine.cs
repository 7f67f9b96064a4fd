// A stand-in for the Unity engine, which cannot run here: only the members that the game's scripts,
// its Lua scripts and the example host call, and a player loop that runs one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class GameObject {
		public string name;
		public Transform transform;
		List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
		}

		public Component GetComponent(string type) {
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>(components.OfType<T>());
			foreach (Transform child in transform.children) {
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}
	}

	public class Component {
		public GameObject gameObject;

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		Transform parent;

		public void SetParent(Transform parent) {
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Renderer : Component {
		public Material sharedMaterial;
	}

	public class Material {
		public int renderQueue;
	}

	/// <summary>
	/// Unity's Application.isPlaying is a read-only property set by the engine, while this stub
	/// exposes a settable static field that hosts and tests assign themselves.
	/// </summary>
	public class Application {
		public static bool isPlaying;
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class Debug {
		/// <summary>
		/// Writes the message to standard error, while Unity sends it to its console and log.
		/// </summary>
		public static void LogError(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public class PlayerLoop {
		/// <summary>
		/// Unlike Unity's loop, this calls only Update, with no Awake, Start or LateUpdate, and it
		/// ignores Application.isPlaying and ExecuteInEditMode, so enabled behaviours update in
		/// edit mode too.
		/// </summary>
		public static void RunFrame(GameObject root) {
			foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>()) {
				MethodInfo update = behaviour.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				if (behaviour.enabled && update != null) {
					update.Invoke(behaviour, null);
				}
			}
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		UnityAction listeners;

		public void AddListener(UnityAction call) {
			listeners += call;
		}

		public void Invoke() {
			listeners?.Invoke();
		}
	}

	public class UnityEvent<T0> {
		UnityAction<T0> listeners;

		public void AddListener(UnityAction<T0> call) {
			listeners += call;
		}

		public void Invoke(T0 arg0) {
			listeners?.Invoke(arg0);
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Button : MonoBehaviour {
		public UnityEvent onClick { get; } = new UnityEvent();
	}

	public class Slider : MonoBehaviour {
		public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
	}

	public class Toggle : MonoBehaviour {
		public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();
	}

	public class InputField : MonoBehaviour {
		public UnityEvent<string> onValueChanged { get; } = new UnityEvent<string>();
	}
}
