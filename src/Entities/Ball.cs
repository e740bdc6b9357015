/*
 * Element subtype with an empty UpdateColor, so the per-frame environment tint is skipped;
 * Character derives from it.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
	public class Ball : Element
	{
		protected override void OnCreate()
		{
			base.OnCreate();

		}
		protected override void OnDestroy()
		{
			base.OnDestroy();

		}
		protected override void UpdateColor()
		{
		}
	}
}
