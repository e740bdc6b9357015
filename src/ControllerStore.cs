/*
 * Holds the shop catalogue loaded from the JSON entry "structure.store" and answers queries about
 * it. Items are nested as types, then categories, then items: balls have five category arrays and
 * plates one, and GetTypes returns them in that order. OnStart loads the catalogue and resets each
 * item, and only then asks the store screen to build its content. Every query walks the whole
 * nesting and filters by the items' own type, category, state and action fields, not by which
 * array holds them.
 */
using System.Collections.Generic;
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application
{
	public class ControllerStore : Entity
	{
		[System.Serializable]
		public class Structure
		{
			[System.Serializable]
			public class Balls
			{
				public Item[] social;

				public Item[] currency;

				public Item[] flag;

				public Item[] video;

				public Item[] mission;

				/// <summary>
				/// This order sets the order in which every query walks the ball categories.
				/// </summary>
				public virtual Item[][] GetCategories() {
					return new Item[][] { 
						social, currency, flag, video, mission
					};
		        }
			}

			[System.Serializable]
			public class Plates
			{
				public Item[] currency;

				public virtual Item[][] GetCategories() {
					return new Item[][] { currency };
				}
			}

			public Balls balls;

			public Plates plates;

			public virtual Item[][][] GetTypes() {
	            return new Item[][][] { 
					balls.GetCategories(), plates.GetCategories()
				};
			}
		}

		// The structure integrated variable
		protected Structure structure;

		#region Start

		protected override void OnStart() {
			base.OnStart();

			structure = Json.Get<Structure>("structure.store");
			
			foreach(Item[][] t in GetTypes()) {
				foreach(Item[] c in t) {
					foreach(Item item in c) {
						item.Reset();
					}
				}
			}
			
			controller.screens.store.OnContent();
		}

        #endregion

        #region Get

		public virtual Item[][][] GetTypes() {
			return structure.GetTypes();
		}

		/// <summary>
		/// Returns the first item of type t with index i, or null when none matches.
		/// </summary>
		public virtual Item GetItemByIndex(Item.Type t, int i) {
			foreach(Item[][] type in GetTypes()) {
				foreach(Item[] category in type) {
					foreach(Item item in category) {
						if(item.type == t && item.index == i) {
							return item;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Counts locked items with no action whose category is CURRENCY or MISSION, across all
		/// types when t is NONE. A MISSION item counts only once its missions value is at most the
		/// current mission index minus one. With currency set, an item must also cost no more than
		/// the coins held: with 500 coins a 300 item counts and an 800 item does not.
		/// </summary>
		public virtual int GetCurrencyItemsCount(Item.Type t, bool currency = false) {
			int count = 0;

			foreach(Item[][] type in GetTypes()) {
				foreach(Item[] category in type) {
					foreach(Item item in category) {
						if(t == Item.Type.NONE || item.type == t) {
							switch(item.action) {
								case Item.Action.NONE: {
									switch(item.state) {
										case Item.State.LOCKED: {
											switch(item.category) {
												case Item.Category.CURRENCY: {
													if(!currency) { count++; }
													else {
														if(controller.counter.values.currency >= item.price) {
															count++;
														}
													}

													break;
												}

												case Item.Category.MISSION: {
													if(item.missions <= (controller.controllers.mission.GetCurrentMissionIndex() - 1)) {
														if(!currency) { count++; }
														else {
															if(controller.counter.values.currency >= item.price) {
																count++;
															}
														}
													}

													break;
												}
											}

											break;
										}
									}

									break;
								}
							}
						}
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Counts every item in every category, whatever its state.
		/// </summary>
		public virtual int GetItemsCount() {
			int count = 0;

			foreach(Item[][] type in GetTypes()) {
				foreach(Item[] category in type) {
					foreach(Item item in category) {
						count++;
					}
				}
			}

			return count;
		}

		public virtual int GetItemsCount(Item.Type t, Item.Category c) {
			int count = 0;

			foreach(Item[][] type in GetTypes()) {
				foreach(Item[] category in type) {
					foreach(Item item in category) {
						if(item.type == t && item.category == c) {
							count++;
						}
					}
				}
			}

			return count;
		}

		/// <summary>
		/// With state true, counts owned items (NORMAL or SELECTED) of type t and category c; with
		/// false, counts LOCKED ones.
		/// </summary>
		public virtual int GetItemsCount(Item.Type t, Item.Category c, bool state) {
			int count = 0;

			foreach(Item[][] type in GetTypes()) {
				foreach(Item[] category in type) {
					foreach(Item item in category) {
						if(item.type == t) {
							if(state) {
								if(item.category == c) {
									switch(item.state) {
										case Item.State.NORMAL: { count++; break; }
										case Item.State.SELECTED: { count++; break; }
									}
								}
							}
							else {
								if(item.category == c) {
									switch(item.state) {
										case Item.State.LOCKED: { count++; break; }
									}
								}
							}
						}
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Index of the first SELECTED item of type t, or 0 when none is selected.
		/// </summary>
		public virtual int GetCurrentIndex(Item.Type t) {
			foreach(Item[][] type in GetTypes()) {
				foreach(Item[] category in type) {
					foreach(Item item in category) {
						if(item.type == t) {
							switch(item.state) {
								case Item.State.SELECTED: { return item.index; }
							}
						}
					}
				}
			}

			return 0;
		}

		/// <summary>
		/// Items with the RANDOM action are skipped. With state true, the pick is among owned items
		/// of the type; with false, it is among locked items with no action in the CURRENCY or FLAG
		/// category.
		/// </summary>
		public virtual int GetRandomIndex(Item.Type type, bool state = false) {
			List<int> states = new List<int>();
			List<int> locked = new List<int>();

			foreach(Item[][] types in GetTypes()) {
				foreach(Item[] categories in types) {
					foreach(Item item in categories) {
						if(item.type == type) {
							switch(item.action) {
								case Item.Action.RANDOM: { continue; }

								default: {
									switch(item.state) {
										case Item.State.NORMAL: { states.Add(item.index); break; }
										case Item.State.SELECTED: { states.Add(item.index); break; }

										case Item.State.LOCKED: {
											switch(item.action) {
												case Item.Action.NONE: {
													switch(item.category) {
														case Item.Category.CURRENCY: { locked.Add(item.index); break; }
														case Item.Category.FLAG: { locked.Add(item.index); break; }
													}

													break;
												}
											}

											break;
										}
									}

									break;
								}
							}
						}
					}
				}
			}

			return (state ? states[Math.Random(0, states.Count - 1)] : locked[Math.Random(0, locked.Count - 1)]);
		}

		public virtual int GetRandomIndex(Item.Category category, bool state) {
			List<int> states = new List<int>();
			List<int> locked = new List<int>();

			// Index 0 is always a candidate when state is true, even if no item is NORMAL. This
			// overload does not filter by type and does not add SELECTED items.
			states.Add(0);

			foreach(Item[][] types in GetTypes()) {
				foreach(Item[] categories in types) {
					foreach(Item item in categories) {
						if(item.category == category) {
							switch(item.state) {
								case Item.State.NORMAL: { states.Add(item.index); break; }
								case Item.State.LOCKED: { locked.Add(item.index); break; }
							}
						}
					}
				}
			}

			return (state ? states[Math.Random(0, states.Count - 1)] : locked[Math.Random(0, locked.Count - 1)]);
		}

        #endregion
    }
}
