// Stands in for DOTween's entry points (DG.Tweening: DOTween, TweenSettingsExtensions): tweens of
// getters and setters, sequences, and the update the engine stand-in runs every frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		#region Tweens

		// Tweens not nested in a sequence; the update drives them.
		static readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween t) { tweens.Add(t); }

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
		{
			return Make(getter, setter, end, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
		{
			return Make(getter, setter, end, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
		{
			return Make(getter, setter, end, duration,
				(a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k),
				(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
		}

		/// <summary>A virtual tween: only calls the setter, from a fixed start value.</summary>
		public static Tweener To(DOSetter<float> setter, float from, float to, float duration)
		{
			return To(() => from, setter, to, duration);
		}

		public static Sequence Sequence() { return new Sequence(); }

		/// <summary>The start value is read when a pass starts (see Tweener.Begin), not here.</summary>
		static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			Tweener t = new Tweener { duration = duration };
			T a = default(T), b = end;
			t.capture = () => { a = getter(); b = t.relative ? add(a, end) : end; };
			t.apply = k => setter(k == 1 ? b : lerp(a, b, k));
			return t;
		}

		#endregion

		#region Update

		/// <summary>Tweens made during this update start on the next one.</summary>
		public static void ManualUpdate(float dt, float unscaledDt)
		{
			foreach(Tween t in tweens.ToArray()) if(t.active && t.parent == null) t.Run(dt);
			tweens.RemoveAll(t => !t.active || t.parent != null);
		}

		public static void KillAll()
		{
			foreach(Tween t in tweens.ToArray()) t.Kill();
			tweens.Clear();
		}

		#endregion
	}

	public static class TweenSettingsExtensions
	{
		#region Settings

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			return t.SetEase(ease, 0, 0);
		}

		/// <summary>Amplitude and period (seconds) shape the elastic eases; 0 means the usual default.</summary>
		public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
		{
			t.ease = ease;
			t.amplitude = amplitude;
			t.period = period;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T SetRelative<T>(this T t, bool relative = true) where T : Tween
		{
			t.relative = relative;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		#endregion
	}
}
