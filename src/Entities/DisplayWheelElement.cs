/*
 * Shows one slot of the prize wheel by keeping at most one of three child nodes (currency, plate
 * or ball) created to match its type. A ball or plate slot falls back to currency when the store's
 * count for that item type is below one.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor;

using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Telretor.Entities;

namespace Telretor.Application.Entities {

	public class DisplayWheelElement : Entity {

		// Structs

		[Serializable]
		public struct States {
			public Node currency;
			public Node plate;
			public Node ball;
		}


		// Variables

		[Header("DisplayWheelElement references")]
		public States states;


		[Header("DisplayWheelElement settings")]
		public Misc.DisplayWheel.Type type;
		public int parameter;


		// Unity's methods

		protected override void OnCreate () {
			base.OnCreate();

			UpdateStates();
		}

		protected override void OnDestroy () {
			base.OnDestroy();

			states.currency.Destroy(true);
			states.plate.Destroy(true);
			states.ball.Destroy(true);
		}


		// DisplayWheelElement's methods

		public virtual void UpdateStates () {
			states.currency.Destroy(true);
			states.plate.Destroy(true);
			states.ball.Destroy(true);

			// Every node is destroyed first, so only the node for the current case is left, and
			// NONE leaves all three destroyed. When the fallback sets type to CURRENCY, the
			// recursive call ends at the CURRENCY case, and the new type stays for later calls.
			switch (type) {
				case Misc.DisplayWheel.Type.CURRENCY:
					states.currency.Create(true);
					break;

				case Misc.DisplayWheel.Type.PLATE:
					if (controller.controllers.store.GetCurrencyItemsCount(Item.Type.PLATE, false) < 1) {
						type = Misc.DisplayWheel.Type.CURRENCY;

						UpdateStates();
					} else {
						states.plate.Create(true);
					}
					break;

				case Misc.DisplayWheel.Type.BALL:
					if (controller.controllers.store.GetCurrencyItemsCount(Item.Type.BALL, false) < 1) {
						type = Misc.DisplayWheel.Type.CURRENCY;

						UpdateStates();
					} else {
						states.ball.Create(true);
					}
					break;
			}
		}
	}
}
