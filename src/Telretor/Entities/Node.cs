/*
 * The framework's base object. A node is shown (created) or hidden (destroyed) with its GameObject,
 * keeps its visual state (nothing draws it), and builds DOTween sequences from small tween verbs.
 * The sequences it builds are kept, so they can be paused, stopped or found by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Entities
{
	/// <summary>
	/// Create and Destroy keep states.create and the GameObject's active flag in step, and then
	/// call the OnCreate and OnDestroy hooks that subclasses override.
	/// </summary>
	public class Node : MonoBehaviour
	{
		[Serializable]
		public struct CreateStates
		{
			/// <summary>
			/// True between Create and Destroy. Pool reuses a clone only while this is false, and
			/// Button takes taps only while it is true.
			/// </summary>
			public bool create;
		}

		[Serializable]
		public struct PauseStates
		{
			/// <summary>
			/// Pause sets this and Resume clears it, so a Resume with no Pause before it changes
			/// nothing.
			/// </summary>
			public bool state;
		}

		[HideInInspector] public CreateStates states;
		[HideInInspector] public PauseStates pause;

		[Header("Node settings")]
		public Vector2 size;
		public string path;
		public Texture texture;
		public Sprite sprite;

		private Color color = Color.white;
		private double progress;
		/// <summary>
		/// Only sequences made by Sequence or Spawn are kept here. A bare tween from Scale, Move
		/// and the like is not kept, so Pause, StopTweens and GetTween reach it only once it sits
		/// in such a sequence.
		/// </summary>
		protected List<Tween> tweens = new List<Tween>();
		protected Vector3 velocity;
		protected bool kinematic;

		/// <summary>
		/// GetComponent runs on each access, so this is null while the GameObject has no Rigidbody.
		/// SetSimulate and the velocity members need a Rigidbody beside the node.
		/// </summary>
		protected Rigidbody body
		{
			get
			{
				return GetComponent<Rigidbody>();
			}
		}

		#region Create / Destroy

		/// <summary>
		/// Runs again on a node already created, so a caller may rebuild it in place.
		/// </summary>
		public virtual Node Create(bool state = false)
		{
			// The flag is set before the GameObject is activated. If SetActive wakes the node for
			// the first time, Awake then sees it created and does not create it a second time.
			states.create = true;
			gameObject.SetActive(true);
			OnCreate();
			return this;
		}

		public virtual void Destroy(bool state = false)
		{
			// A node that is not created is left alone, so a second Destroy neither stops tweens
			// again nor calls OnDestroy again.
			if(states.create)
			{
				states.create = false;
				// Kept sequences are killed before the node hides, so none keeps moving a hidden
				// node, and the list starts empty on the next Create.
				StopTweens();
				gameObject.SetActive(false);
				OnDestroy();
			}
		}

		protected virtual void OnCreate() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnStart() { }
		protected virtual void OnBecameVisible() { }
		protected virtual void OnBecameInvisible() { }

		#endregion

		#region Unity messages

		/// <summary>
		/// A node that is active in the scene creates itself when it first wakes.
		/// </summary>
		protected virtual void Awake()
		{
			// When the node is already created at its first wake, for instance woken by SetActive
			// inside Create, OnCreate is not run again.
			if(!states.create)
			{
				Create();
			}
		}

		protected virtual void Start()
		{
			OnStart();
		}

		protected virtual void Update() { }

		#endregion

		#region Pause / Resume

		public virtual void Pause()
		{
			pause.state = true;
			foreach(Tween tween in tweens)
			{
				tween.Pause();
			}
			// The body's velocity and kinematic flag are saved for Resume before it is frozen as
			// kinematic. With no Rigidbody, only the tweens pause.
			if(body != null)
			{
				velocity = body.velocity;
				kinematic = body.isKinematic;
				body.isKinematic = true;
			}
		}

		public virtual void Resume()
		{
			if(pause.state)
			{
				pause.state = false;
				foreach(Tween tween in tweens)
				{
					tween.Play();
				}
				if(body != null)
				{
					body.isKinematic = kinematic;
					body.velocity = velocity;
				}
			}
		}

		#endregion

		#region Set / Get

		/// <summary>
		/// Local position; an omitted coordinate keeps its value.
		/// </summary>
		public void SetPosition(double? x = null, double? y = null, double? z = null)
		{
			// Example: at (1, 2, 3), SetPosition(y: 5) gives (1, 5, 3). SetPositionX(4) reaches
			// here with x only and gives (4, 2, 3).
			Vector3 p = transform.localPosition;
			transform.localPosition = new Vector3((float)(x ?? p.x), (float)(y ?? p.y), (float)(z ?? p.z));
		}

		public void SetPositionX(double x)
		{
			SetPosition(x);
		}

		public float GetPositionY()
		{
			return transform.localPosition.y;
		}

		public float GetPositionZ()
		{
			return transform.localPosition.z;
		}

		public void SetScale(double scale)
		{
			SetScale(scale, scale, scale);
		}

		public void SetScale(double x, double y, double z)
		{
			transform.localScale = new Vector3((float)x, (float)y, (float)z);
		}

		public void SetScaleX(double x)
		{
			SetScale(x, transform.localScale.y, transform.localScale.z);
		}

		/// <summary>
		/// The x component stands for the whole scale, so a node scaled unevenly reports only its
		/// x.
		/// </summary>
		public float GetScale()
		{
			return transform.localScale.x;
		}

		public float GetScaleX()
		{
			return transform.localScale.x;
		}

		public void SetRotation(double z)
		{
			// The kept x and y come back from localEulerAngles in Unity's own form, so an x set to
			// -90 is kept as 270.
			SetRotation(transform.localEulerAngles.x, transform.localEulerAngles.y, z);
		}

		public void SetRotation(double x, double y)
		{
			SetRotation(x, y, transform.localEulerAngles.z);
		}

		public void SetRotation(double x, double y, double z)
		{
			transform.localEulerAngles = new Vector3((float)x, (float)y, (float)z);
		}

		public void SetFade(double fade)
		{
			color.a = (float)fade;
		}

		public void SetColor(double r, double g, double b, double a = 1)
		{
			color = new Color((float)r, (float)g, (float)b, (float)a);
		}

		public void SetColor(Color color)
		{
			this.color = color;
		}

		public Color GetColor()
		{
			return color;
		}

		public void SetSize(double x, double y)
		{
			size = new Vector2((float)x, (float)y);
		}

		public void SetProgress(double progress)
		{
			this.progress = progress;
		}

		public void SetTexture(string path)
		{
			this.path = path;
			// Resources.Load gives null when no Texture lies at the path, which is relative to a
			// Resources folder and has no extension. The path is stored either way.
			texture = Resources.Load<Texture>(path);
		}

		public void ChangeSprite(Sprite sprite)
		{
			this.sprite = sprite;
		}

		public void SetParent(Node node, bool worldPositionStays = true)
		{
			// With worldPositionStays true the node keeps its place in the world, so its local
			// position, rotation and scale change to match the new parent.
			transform.SetParent(node.transform, worldPositionStays);
		}

		/// <summary>
		/// Starts or stops the body's simulation, from rest either way.
		/// </summary>
		public void SetSimulate(bool simulate)
		{
			// Velocity is zeroed both ways: a node put back into simulation starts from rest, and
			// a stopped one carries no speed into a later start.
			body.isKinematic = !simulate;
			body.velocity = Vector3.zero;
		}

		public void SetVelocity(double x, double y, double z)
		{
			body.velocity = new Vector3((float)x, (float)y, (float)z);
		}

		public void SetVelocityY(double y)
		{
			// The x and z speeds are read back first, so only y changes.
			SetVelocity(GetVelocityX(), y, GetVelocityZ());
		}

		public float GetVelocityX()
		{
			return body.velocity.x;
		}

		public float GetVelocityY()
		{
			return body.velocity.y;
		}

		public float GetVelocityZ()
		{
			return body.velocity.z;
		}

		#endregion

		#region Tweens

		public Tween Scale(double duration, double scale)
		{
			// This tween and the ones below read their start value when they begin to play, not
			// when they are made. A tween built ahead of time starts from wherever the node is by
			// then.
			return DOTween.To(() => transform.localScale, v => transform.localScale = v, new Vector3((float)scale, (float)scale, (float)scale), (float)duration);
		}

		public Tween Fade(double duration, double fade)
		{
			return DOTween.To(() => color.a, v => color.a = v, (float)fade, (float)duration);
		}

		public Tween Move(double duration, double x, double y, double z = 0)
		{
			return DOTween.To(() => transform.localPosition, v => transform.localPosition = v, new Vector3((float)x, (float)y, (float)z), (float)duration);
		}

		public Tween MoveBy(double duration, double x, double y, double z = 0)
		{
			// The end becomes an offset from the start read at play: from (1, 2, 0), MoveBy(0.5,
			// 3, 0) ends at (4, 2, 0).
			return Move(duration, x, y, z).SetRelative();
		}

		public Tween Rotate(double duration, double x, double y, double z = 0)
		{
			return DOTween.To(() => transform.localEulerAngles, v => transform.localEulerAngles = v, new Vector3((float)x, (float)y, (float)z), (float)duration);
		}

		public Tween RotateBy(double duration, double z)
		{
			// Turns the node about z by z more degrees: at 30, RotateBy(1, 90) ends at 120.
			return RotateBy(duration, 0, 0, z);
		}

		public Tween RotateBy(double duration, double x, double y, double z)
		{
			return Rotate(duration, x, y, z).SetRelative();
		}

		public Tween Progress(double duration, double progress)
		{
			return DOTween.To(() => (float)this.progress, v => this.progress = v, (float)progress, (float)duration);
		}

		public Tween Size(double duration, double x, double y)
		{
			// The size rides a Vector3 tween with z fixed at 0. The setter drops z when the
			// Vector3 is turned back into a Vector2.
			return DOTween.To(() => new Vector3(size.x, size.y, 0), v => size = v, new Vector3((float)x, (float)y, 0), (float)duration);
		}

		/// <summary>
		/// Tweens the field of view of the Camera beside this node.
		/// </summary>
		public Tween Field(double duration, double field)
		{
			// The Camera is looked up once, when the tween is made, so it must sit on the node's
			// own GameObject.
			Camera camera = GetComponent<Camera>();
			return DOTween.To(() => camera.fieldOfView, v => camera.fieldOfView = v, (float)field, (float)duration);
		}

		public Tween Delay(double duration = 0)
		{
			return DOTween.Sequence().AppendInterval((float)duration);
		}

		public Tween Delay(double min, double max)
		{
			// Math.Random over doubles picks a real in [min, max), so Delay(1, 2) waits between
			// one and two seconds.
			return Delay(Math.Random(min, max));
		}

		public Tween Finish(TweenCallback callback)
		{
			return DOTween.Sequence().AppendCallback(callback);
		}

		/// <summary>
		/// Name and Loops are markers: Sequence applies them to itself instead of playing them.
		/// </summary>
		public Tween Name(string name)
		{
			return Marker(sequence => sequence.id = name);
		}

		public Tween Loops(LoopType type = LoopType.Restart)
		{
			return Marker(sequence => sequence.SetLoops(-1, type));
		}

		protected Tween Marker(Action<Sequence> action)
		{
			Tween marker = DOTween.Sequence();
			// An id of type Action<Sequence> is what Sequence looks for; the marker itself is
			// never appended.
			marker.id = action;
			return marker;
		}

		/// <summary>
		/// Plays the steps in order, from the next frame.
		/// </summary>
		public Sequence Sequence(params Tween[] steps)
		{
			var sequence = DOTween.Sequence();
			foreach(Tween step in steps)
			{
				// Markers apply to the whole sequence wherever they sit among the steps.
				// Sequence(Move(...), Name("pulse"), Loops()) gives a single Move step, with id
				// pulse, looping forever.
				if(step.id is Action<Sequence> marker)
				{
					marker(sequence);
					step.Kill();
				}
				else
				{
					sequence.Append(step);
				}
			}
			return Keep(sequence);
		}

		/// <summary>
		/// Plays the tweens side by side, from the next frame.
		/// </summary>
		public Sequence Spawn(params Tween[] tweens)
		{
			var sequence = DOTween.Sequence();
			foreach(Tween tween in tweens)
			{
				// Join puts every tween at the same start, so the sequence lasts as long as its
				// longest tween.
				sequence.Join(tween);
			}
			return Keep(sequence);
		}

		protected Sequence Keep(Sequence sequence)
		{
			// Sequences that are no longer active are dropped before the new one is added, so the
			// list does not grow with every call.
			tweens.RemoveAll(tween => !tween.IsActive());
			tweens.Add(sequence);
			return sequence;
		}

		public virtual void StopTweens()
		{
			// A copy is walked so that the list may change while tweens are killed; Clear then
			// empties it.
			foreach(Tween tween in tweens.ToArray())
			{
				tween.Kill();
			}
			tweens.Clear();
		}

		public virtual void StopTween(string name)
		{
			// Killed tweens stay in the list until the next Keep prunes them; GetTween skips them
			// through IsActive.
			foreach(Tween tween in tweens.FindAll(tween => Equals(tween.id, name)))
			{
				tween.Kill();
			}
		}

		/// <summary>
		/// The running sequence with that name, or null.
		/// </summary>
		public Tween GetTween(string name)
		{
			// Equals(object, object) compares a string id by value and handles a null or marker id
			// without throwing.
			return tweens.Find(tween => tween.IsActive() && Equals(tween.id, name));
		}

		#endregion
	}
}
