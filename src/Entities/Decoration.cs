/*
 * Scenery piece parented under the environment's parent. Its inner element gets a random height of
 * -0.01 up to 0.02, or up to 0.05–0.07 when Math.Probably(20) passes, and takes the background
 * color.
 */
using System;
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
	public class Decoration : Element
	{
		[Header("Decoration references")]
		public Node element;
		protected override void OnCreate()
		{
			base.OnCreate();
			SetParent(controller.environment.parent, false);
			element.
				Create().
					SetPosition(
						0,
						Math.Random(-0.01, Math.Probably(20) ? Math.Random(0.05, 0.07) : 0.02),
						0);
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		protected override void UpdateColor()
		{
			element.SetColor(controller.environment.GetBackgroundColor());
		}
	}
}
