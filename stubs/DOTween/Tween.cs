// Stands in for DOTween's tweens (DG.Tweening: Tween, Tweener, Sequence), a small working
// replacement written from the game's callers: timed steps, loops, eases, callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T v);
}

namespace DG.Tweening
{
	public enum Ease { Linear, InSine, OutSine, InOutSine, InElastic, OutElastic }
	public enum LoopType { Restart, Incremental }
	public delegate void TweenCallback();

	public abstract class Tween
	{
		#region Fields

		public float timeScale = 1;
		public object id;

		internal bool active = true, playing = true, begun, done;
		internal Sequence parent;
		internal TweenCallback onComplete;
		internal int loops = 1, pass;
		internal LoopType loopType;
		// None set: OutQuad, DOTween's default.
		internal Ease? ease;
		internal float amplitude, period, elapsed;
		internal bool relative;

		internal Tween() { DOTween.Add(this); }

		#endregion

		#region Control

		public void Play() { playing = true; }
		public void Pause() { playing = false; }
		public bool IsActive() { return active; }

		public void Kill()
		{
			Stop();
		}

		internal virtual void Stop() { active = false; }

		#endregion

		#region Update

		/// <summary>
		/// Advances by dt of the parent's time. Returns the time left over once the last loop has
		/// finished, else -1. A killed tween counts as finished, so a sequence skips it.
		/// </summary>
		internal float Run(float dt)
		{
			if(!active) return dt;
			if(!playing) return -1;
			dt *= timeScale;
			while(true)
			{
				bool fresh = !begun;
				float before = dt;
				if(fresh) { begun = true; elapsed = 0; Begin(); }
				float left = Step(dt);
				if(!active || left < 0) return -1;
				begun = false;
				if(++pass == loops)
				{
					done = true;
					if(parent == null) Stop();
					onComplete?.Invoke();
					return left / timeScale;
				}
				// A pass that took no time (zero length) runs once per update.
				if(fresh && left == before) return -1;
				dt = left;
			}
		}

		/// <summary>Starts a pass.</summary>
		protected virtual void Begin() { }

		/// <summary>Advances the pass; returns the time left over when it ends, else -1.</summary>
		protected abstract float Step(float dt);

		/// <summary>Made to play again from its first pass; recapture: read start values anew.</summary>
		internal virtual void Rewind(bool recapture) { pass = 0; begun = false; done = false; }

		#endregion
	}

	public class Tweener : Tween
	{
		#region Fields

		internal float duration;
		internal Action capture;
		internal Action<float> apply;
		bool captured;

		internal Tweener() { }

		#endregion

		#region Update

		protected override void Begin()
		{
			if(!captured || pass > 0 && loopType == LoopType.Incremental) capture?.Invoke();
			captured = true;
		}

		protected override float Step(float dt)
		{
			elapsed += dt;
			if(elapsed < duration) { apply?.Invoke(Evaluate(elapsed / duration)); return -1; }
			apply?.Invoke(1);
			return elapsed - duration;
		}

		internal override void Rewind(bool recapture)
		{
			base.Rewind(recapture);
			if(recapture) captured = false;
		}

		/// <summary>The standard easing formulas (Penner); elastic with amplitude a and period p in seconds of elapsed time.</summary>
		float Evaluate(float t)
		{
			double a = amplitude, p = period == 0 ? 0.3 * duration : period, s = p / 4;
			if(a < 1) a = 1; else s = p / (2 * Math.PI) * Math.Asin(1 / a);
			switch(ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
				case Ease.InElastic: return t <= 0 ? 0 : (float)(-a * Math.Pow(2, 10 * (t - 1)) * Math.Sin((elapsed - duration - s) * 2 * Math.PI / p));
				case Ease.OutElastic: return t <= 0 ? 0 : (float)(a * Math.Pow(2, -10 * t) * Math.Sin((elapsed - s) * 2 * Math.PI / p) + 1);
				default: return t * (2 - t);
			}
		}

		#endregion
	}

	public class Sequence : Tween
	{
		#region Steps

		// Each group is one appended step and the tweens joined to it, played together.
		readonly List<List<Tween>> groups = new List<List<Tween>>();
		int index;

		internal Sequence() { }

		public Sequence Append(Tween t)
		{
			t.parent = this;
			groups.Add(new List<Tween> { t });
			return this;
		}

		public Sequence Join(Tween t)
		{
			if(groups.Count == 0) return Append(t);
			t.parent = this;
			groups[groups.Count - 1].Add(t);
			return this;
		}

		public Sequence AppendInterval(float interval) { return Append(new Tweener { duration = interval }); }

		public Sequence AppendCallback(TweenCallback callback) { return Append(new Tweener { onComplete = callback }); }

		#endregion

		#region Update

		protected override void Begin()
		{
			index = 0;
			if(pass > 0) Each(t => t.Rewind(loopType == LoopType.Incremental));
		}

		protected override float Step(float dt)
		{
			for(; index < groups.Count; index++)
			{
				// The group ends with its last tween: the smallest time left over.
				float left = dt;
				bool all = true;
				List<Tween> group = groups[index];
				for(int i = 0; i < group.Count; i++)
				{
					if(group[i].done) continue;
					float l = group[i].Run(dt);
					if(!active) return -1;
					if(l < 0) all = false; else left = Math.Min(left, l);
				}
				if(!all) return -1;
				dt = left;
			}
			return dt;
		}

		internal override void Rewind(bool recapture)
		{
			base.Rewind(recapture);
			Each(t => t.Rewind(recapture));
		}

		internal override void Stop()
		{
			base.Stop();
			Each(t => t.Stop());
		}

		void Each(Action<Tween> action)
		{
			foreach(List<Tween> group in groups.ToArray()) foreach(Tween t in group.ToArray()) action(t);
		}

		#endregion
	}
}
