/*
 * A node that takes taps. While shown and interactive, a tap plays the click sound and then runs
 * the handlers.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Telretor.Audio;

namespace Telretor.Entities
{
	public class Button : Node, IPointerClickHandler
	{
		[Header("Button references")]
		public AudioSource clickSound;
		public UnityEvent onClick = new UnityEvent();

		[Header("Button settings")]
		public bool interactions = true;

		#region Interactions

		public virtual void SetInteractions(bool interactions)
		{
			this.interactions = interactions;
		}

		public virtual bool IsInteractive()
		{
			return states.create && gameObject.activeInHierarchy && interactions;
		}

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if(IsInteractive())
			{
				OnPointerClickAudio();
				OnPointerClick();
			}
		}

		protected virtual void OnPointerClickAudio()
		{
			Sound.Play(clickSound);
		}

		protected virtual void OnPointerClick()
		{
			onClick.Invoke();
		}

		#endregion
	}
}
