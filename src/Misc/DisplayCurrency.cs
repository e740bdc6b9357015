/*
 * A currency display whose icon spins from creation on: a RotateBy tween looped incrementally, so
 * each loop continues from where the last one ended.
 */
using UnityEngine;
using Telretor.Entities;
using Telretor.Application.Entities;
using DG.Tweening;

namespace Telretor.Application.Misc
{
	public class DisplayCurrency : Telretor.Application.Entities.Entity
	{
		[Header("DisplayCurrency references")]
		public Node icon;
		public Text text;

		protected override void OnCreate()
		{
			base.OnCreate();

            icon.Sequence(icon.RotateBy(1, 0, 0, 10), icon.Loops(LoopType.Incremental));
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
