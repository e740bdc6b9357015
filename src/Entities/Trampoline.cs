/*
 * Element holding an inner element node; Character's trampoline trigger handler launches the ball
 * when it touches one.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
	public class Trampoline : Element
	{
		[Header("Trampoline references")]
		public Node element;
		protected override void OnCreate()
		{
			base.OnCreate();

		}
		protected override void OnDestroy()
		{
			base.OnDestroy();

		}
	}
}
