/*
 * Header row for one group of store items. Its name text comes from the category, and its count
 * text comes from two store counts for the current type and category.
 */
using System;
using UnityEngine;

using Telretor;
using Telretor.Entities;

using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Misc {

	public class DisplayStoreSeparator : Entity {

		// Structs

		[Serializable]
		public struct Texts {
			public Text name;
			public Text count;
		}


		// Variables

		[Header("DisplayStoreSeparator references")]
		public Texts texts;


		//////


		protected Item.Category category;
		protected Item.Type type;


		// Unity's methods

		protected override void OnCreate () {
			base.OnCreate();
		}

		protected override void OnDestroy () {
			base.OnDestroy();
		}


		// DisplayStoreSeparator's methods

		public virtual void OnUpdateData () {
			switch (category) {
				case Item.Category.SOCIAL:
					texts.name.SetText("SOCIAL BALLS");
					break;

				case Item.Category.CURRENCY:
					texts.name.SetText("CURRENCY BALLS");
					break;

				case Item.Category.VIDEO:
					texts.name.SetText("VIDEO BALLS");
					break;

				case Item.Category.FLAG:
					texts.name.SetText("FLAG BALLS");
					break;

				case Item.Category.MISSION:
					texts.name.SetText("CHALLENGE BALLS");
					break;
			}

			// The first count passes true as an extra argument and the second leaves it out; both
			// use the current type and category.
			texts.count.SetData(controller.controllers.store.GetItemsCount(type, category, true), controller.controllers.store.GetItemsCount(type, category));
		}

		/// <summary>
		/// Each setter refreshes at once, so setting the type and then the category redraws twice,
		/// the first time with the old category.
		/// </summary>
		public virtual void SetType (Item.Type type) {
			this.type = type;

			OnUpdateData();
		}

		public virtual void SetCategory (Item.Category category) {
			this.category = category;

			OnUpdateData();
		}
	}
}
