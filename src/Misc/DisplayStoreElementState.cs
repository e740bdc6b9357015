/*
 * Badge node of a store tile whose text shows what is still needed to unlock the given item.
 */
using UnityEngine;
using Telretor;

using Telretor.Entities;

using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Misc {
	public class DisplayStoreElementState : Entity {

		// Variables

		[Header("DisplayStoreElementState references")]
		public Text text;


		//////


		// Unity's methods

		protected override void OnCreate () {
			base.OnCreate();
		}

		protected override void OnDestroy () {
			base.OnDestroy();
		}


		// DisplayStoreElementState's methods

		public virtual void Create (Item item) {
			Create(true);

			// VIDEO shows the videos left. MISSION shows the missions still missing (missions 5
			// with 3 complete shows 2), or the price once enough are done. Other categories, such
			// as CURRENCY and FLAG, only create the node and leave the text unchanged.
			switch (item.category) {
				case Item.Category.VIDEO:
					text.SetData(item.video);
					break;

				case Item.Category.MISSION:
					if (item.missions > controller.controllers.mission.GetCompleteMissions()) {
						text.SetData(item.missions-controller.controllers.mission.GetCompleteMissions());
					} else {
						text.SetData(item.price);
					}
					break;
			}
		}
	}
}
