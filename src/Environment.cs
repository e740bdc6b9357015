/*
 * The course around the ball: its root, the background and foreground overlays, the music, the
 * selected ball and plate, and the palette the course is drawn in. Reset clears the course and
 * builds a fresh one with the items selected in the store.
 */
using System;
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application
{
	public class Environment : Entity
	{
		[Serializable]
		public struct AudioSources
		{
			public AudioSource menu;
			public AudioSource game;
		}
		[Serializable]
		public struct Index
		{
			public int ball;
			public int plate;
		}

		[Header("Environment references")]
		public Node parent;
		public Node background;
		public Node foreground;
		public AudioSources audio;
		[HideInInspector] public Index index;

		[Header("Environment settings")]
		public Color[] colors;

		/// <summary>
		/// The palette entry the course is drawn in now.
		/// </summary>
		protected int current;

		#region Colors

		public new virtual Color GetColor()
		{
			return colors[current];
		}

		/// <summary>
		/// A palette colour for t in [0, 1), e.g. a random one for a store preview.
		/// </summary>
		public virtual Color GetColor(double t)
		{
			return colors[(int)(t * colors.Length) % colors.Length];
		}

		public virtual Color GetBackgroundColor()
		{
			return Color.Lerp(GetColor(), Color.black, 0.5f);
		}

		public virtual void UpdateColor()
		{
			current = (current + 1) % colors.Length;
			controller.controllers.notifications.Show(ControllerNotifications.Type.COLOR);
		}

		#endregion

		#region Notices

		public virtual void OnBest()
		{
			controller.controllers.notifications.Show(ControllerNotifications.Type.SCORE);
		}

		public virtual void OnMissionComplete()
		{
			controller.controllers.notifications.Show(ControllerNotifications.Type.MISSION);
		}

		#endregion

		#region Reset

		public virtual void Reset()
		{
			controller.elements.Clear();
			index.ball = controller.controllers.store.GetCurrentIndex(Item.Type.BALL);
			index.plate = controller.controllers.store.GetCurrentIndex(Item.Type.PLATE);
			controller.cameras.parent.SetPosition(0, 0, 0);
			controller.generator.Reset();
			controller.generator.UpdateGame();
		}

		#endregion
	}
}
