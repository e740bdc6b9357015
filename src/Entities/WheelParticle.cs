/*
 * An entity whose only behaviour is SetSprite, which draws one random entry from the sprites list
 * and applies it to itself. The lifecycle hooks only call the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
	public class WheelParticle : Entity
	{
		[Header("WheelParticle sprites")]
		public List<Sprite> sprites;
			
		public WheelParticle()
		{
		}
		protected override void OnCreate()
		{
			base.OnCreate();

		}
		protected override void OnDestroy()
		{
			base.OnDestroy();

			
		}
		public virtual void SetSprite()
		{
			Node_Misc.SetSprite(this, List_Random.Random(sprites));
		}
		
	}
}
