/*
 * Pooled character effect with an empty UpdateColor, so Element's per-frame environment tint is
 * skipped.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
	public class CharacterDecoration1 : Element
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
