/*
 * Shows one of three pop-up notices at a time. Show first hides the notice on screen, if one
 * exists and is created, and only in the hide callback picks and shows the new one.
 */
using System;
using UnityEngine;
using Telretor.Application.Entities;
using Telretor.Application.Popups;

namespace Telretor.Application
{
	public class ControllerNotifications : Entity
	{
		public enum Type { NONE, SCORE, COLOR, MISSION}

		// The Notification list references variables
		[Header("Notifications Controller references")]
		public Notification score;
		public Notification color;
		public Notification mission;
		
		// The Notification types references variables
		protected Notification current;

		#region Show / Hide

		public virtual void Show(Type type) {
			Hide(() => {
				switch(type) {
					case Type.SCORE: { current = score; break; }
					case Type.COLOR: { current = color; break; }
					case Type.MISSION: { current = mission; break; }
				}
				
				current.Show();
			});
		}

		/// <summary>
		/// Runs action at once when there is nothing created to hide, so Show never waits on an
		/// absent notice.
		/// </summary>
		public virtual void Hide(Action action) {
			if(current != null) {
				if(current.states.create) {
					current.Hide(() => { action(); });
				}
				else { action(); }
			}
			else { action(); }
		}

        #endregion
    }
}
