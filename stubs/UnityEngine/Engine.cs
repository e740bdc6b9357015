// Not a Unity API: the player loop Unity itself would run. Step(dt) plays one frame (Start,
// Update, physics, tweens) and advances Time; Reset forgets everything between tests. Messages
// go out by reflection as Unity sends them. Time is Unity's clock, kept here by the loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Every component in creation order.
		internal static readonly List<Component> components = new List<Component>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		#region Loop

		public static void Step(float dt)
		{
			Time.time += dt;
			var behaviours = components.OfType<MonoBehaviour>().ToList();
			foreach (var b in behaviours)
				if (!b.started && Live(b))
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (var b in behaviours)
				if (b.started && Live(b))
					Send(b, "Update");
			Physics.Simulate(dt);
			DG.Tweening.DOTween.ManualUpdate(dt, dt);
			Input.EndFrame();
		}

		public static void Reset()
		{
			components.Clear();
			DG.Tweening.DOTween.KillAll();
			Time.time = 0;
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.Reset();
		}

		static bool Live(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;

		#endregion

		#region Messages

		internal static void Send(GameObject target, string message, object argument)
		{
			foreach (var c in target.components.ToArray())
				Send(c, message, argument);
		}

		// Finds the method of any visibility up the class chain; Invoke dispatches overrides.
		internal static void Send(Component target, string message, object argument = null)
		{
			if (!(target is MonoBehaviour))
				return;
			var type = target.GetType();
			if (!methods.TryGetValue((type, message), out var method))
			{
				var parameters = argument == null ? Type.EmptyTypes : new[] { argument is Collider ? typeof(Collider) : argument.GetType() };
				for (var t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				methods[(type, message)] = method;
			}
			method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new[] { argument }, null);
		}

		#endregion
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}
}
