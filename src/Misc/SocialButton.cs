/*
 * Shows a badge on a social button until its reward is claimed. Claiming is stored as a bool under
 * the key in index. On create an unclaimed badge drops in. Tapping it animates the badge away and,
 * after 0.5 s, stores the claim and shows a 50-unit promotion popup.
 */
using DG.Tweening;

using Telretor.Entities;

using UnityEngine;

namespace Telretor.Application.Misc
{
	public class SocialButton : Button
	{
		[Header("Entity references")]
		public Controller controller;
		[Header("SocialButton references")]
		public Node background;
		[Header("SocialButton settings")]
		public string index;

		protected override void OnCreate()
		{
			base.OnCreate();
			// An unset key reads as not claimed, so the badge shows.
			if (!Storage.GetBool(this.index))
			{
				background.Create(true);
				background.SetPosition(0, 35);
				background.SetFade(0);
				background.Spawn(background.Sequence(Tweener_Delay.Delay(background, 1), Tweener_Color.Fade(background, 0.6, 1.00).SetEase(Ease.OutElastic, 0, 0.6f)),
					background.Sequence(Tweener_Delay.Delay(background, 1), Tweener_Move.MoveBy(background, 0.6, 0, -100).SetEase(Ease.OutElastic, 0, 0.6f)));
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// The badge is destroyed along with the button.
			background.Destroy(true);
		}

		protected override void OnPointerClick()
		{
			base.OnPointerClick();
			// The badge being alive marks an unclaimed reward, and a claim under way is named, so
			// later taps grant nothing.
			if (background.states.create && GetTween("claim") == null)
			{
				background.Spawn(background.Sequence(Tweener_Color.Fade(background, 0.6, 0.0).SetEase(Ease.InElastic, 0, 0.6f)),
					background.Sequence(Tweener_Move.MoveBy(background, 0.6, 0, 100).SetEase(Ease.InElastic, 0, 0.6f), Tweener_Misc.Finish(background, () => background.Destroy(true))));
				Sequence(Tweener_Delay.Delay(this, 0.5), Tweener_Misc.Finish(this, () =>
				{
					Storage.SetBool(this.index, true);
					controller.popups.currency.promotion.Show(50);
				}), Name("claim"));
			}
		}
	}
}
