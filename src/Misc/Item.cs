/*
 * Keeps a store item's state, mission count and video count, saved under keys built from its type
 * and index. Reset reads them back and Save writes them. Selecting an item turns any other
 * selected item of the same type back to NORMAL, so each type has at most one SELECTED item.
 */
using UnityEngine;
namespace Telretor.Application.Misc
{
	[System.Serializable]
	public class Item
	{
		public State state;
		public Action action;
		public Category category;
		public Type type;
		public int index;
		public int price;
		public int missions;
		public int video;

		public enum State
		{
			NONE,
			NORMAL,
			SELECTED,
			LOCKED
		}

		public enum Action
		{
			NONE,
			RANDOM,
			FACEBOOK,
			INSTAGRAM,
			TWITTER,
			YOUTUBE
		}

		public enum Category
		{
			NONE,
			SOCIAL,
			CURRENCY,
			FLAG,
			VIDEO,
			MISSION
		}

		public enum Type
		{
			NONE,
			BALL,
			PLATE
		}

		/// <summary>
		/// Other SELECTED items of the same type are demoted with recursive set to true. Their Save
		/// calls skip Storage.Save, and the outer call's own Save flushes once at the end. The
		/// nested NORMAL call starts no further scan.
		/// </summary>
		public virtual void ChangeState(Controller controller, State state, bool recursive = false)
		{
			this.state = state;
			switch (this.state)
			{
				case State.SELECTED:
					foreach (Item[][] types in controller.controllers.store.GetTypes())
						foreach (Item[] categories in types)
							foreach (Item item in categories)
								if (item.type == this.type)
									switch (item.state)
									{
										case State.SELECTED: if (item != this) item.ChangeState(controller, State.NORMAL, true); break;
									}
					break;
			}
			Save(recursive);
		}

		public virtual void Reset()
		{
			// A missing key reads as NONE (0 for the counters), so an item that was never saved
			// reads as NONE.
			var state = (State)Storage.GetInt(string.Format("store.element.{0}.{1}.state", (int)type, index), (int)State.NONE);
			var missions = Storage.GetInt(string.Format("store.element.{0}.{1}.missions", (int)type, index), 0);
			var video = Storage.GetInt(string.Format("store.element.{0}.{1}.video", (int)type, index), 0);
			// The stored values are used only when a state above NONE was saved. Otherwise the
			// item keeps its serialized state, missions and video.
			if (state > State.NONE)
			{
				this.state = state;
				this.missions = missions;
				this.video = video;
			}
		}

		public virtual void Save(bool recursive = false)
		{
			Storage.SetInt(string.Format("store.element.{0}.{1}.state", (int)type, index), (int)state);
			Storage.SetInt(string.Format("store.element.{0}.{1}.missions", (int)type, index), missions);
			Storage.SetInt(string.Format("store.element.{0}.{1}.video", (int)type, index), video);
			// Nested saves from ChangeState pass recursive, leaving the flush to the outer call.
			if (!recursive)
				Storage.Save();
		}
	}
}
