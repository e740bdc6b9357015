using UnityEngine;
using Telretor.Application.Generators;

namespace Telretor.Application
{
	using Entities;
	/// <summary>
	/// Builds the course ahead of the camera: each frame of READY and GAME, every component creates
	/// rows while its State allows, that is while its cursor is less than distance ahead.
	/// </summary>
	public class Generator : Entity
	{
		[Header("Generator references")]
		public Components[] components;

		[Header("Generator settings")]
		public float distance;

		public virtual void Reset()
		{
			foreach(Components component in components)
			{
				component.Reset();
			}
		}

		public virtual void UpdateGame()
		{
			foreach(Components component in components)
			{
				while(component.State())
				{
					component.Create();
				}
			}
		}
	}
}
