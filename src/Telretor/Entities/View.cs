/*
 * The common base of screens and popups. Show and Hide either leave the work to CustomShow and
 * CustomHide (when they return true) or create and destroy the node at once. The hide action
 * runs once, when OnHide runs.
 */
using System;

namespace Telretor.Entities
{
	public class View : Node
	{
		protected Action hideAction;
		protected Action showAction;
		protected bool hiding;

		#region Show / Hide

		/// <summary>
		/// Ignored while shown; the action runs once the show has started. A show asked for while
		/// hiding (as from the hide action) opens the view again once it is destroyed.
		/// </summary>
		public virtual void Show(Action action = null)
		{
			if(hiding)
			{
				showAction = () =>
				{
					Show(action);
				};
			}
			else if(!states.create)
			{
				if(!CustomShow())
				{
					Create();
					OnShow();
				}
				action?.Invoke();
			}
		}

		/// <summary>
		/// Ignored while hidden; a hide while hiding has its action run with the first one's.
		/// </summary>
		public virtual void Hide(Action action = null)
		{
			if(hiding)
			{
				hideAction += action;
			}
			else if(states.create)
			{
				hideAction = action;
				hiding = true;
				if(!CustomHide())
				{
					OnHide();
					Destroy();
				}
			}
		}

		public virtual void OnShow() { }

		public virtual void OnHide()
		{
			Action action = hideAction;
			hideAction = null;
			action?.Invoke();
		}

		public virtual bool CustomShow()
		{
			return false;
		}

		public virtual bool CustomHide()
		{
			return false;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			hiding = false;
			Action action = showAction;
			showAction = null;
			action?.Invoke();
		}

		#endregion
	}
}
