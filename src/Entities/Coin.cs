/*
 * Collectible that, from creation, loops a bob 0.4 up and back down over 0.5 each way. Character
 * destroys it on contact and plays its coin audio source.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
	public class Coin : Element
	{
		[System.Serializable]
		public struct AudioSources
		{
			public AudioSource coin;
		}
		[Header("Audio sources references")]
		public AudioSources audioSources;
		protected override void OnCreate()
		{
			base.OnCreate();
			this.
				Spawn(
					this.
						Sequence(
							this.MoveBy(0.5, 0, 0.4, 0).SetEase(Ease.InOutSine),
							this.MoveBy(0.5, 0, -0.4, 0).SetEase(Ease.InOutSine),
							this.Loops()));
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
