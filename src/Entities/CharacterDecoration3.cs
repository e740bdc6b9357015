/*
 * Pooled landing streak. Character scales, rotates and moves its inner element node, and the empty
 * UpdateColor leaves it untinted.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
	public class CharacterDecoration3 : Element
	{
		[Header("CharacterDecoration3 references")]
		public Node element;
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
