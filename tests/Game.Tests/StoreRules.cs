/*
 * Exercises the store controller's counts of what is left to buy, and each way a tile unlocks,
 * through taps on the store screen. Keys of the form store.element.type.index.state set an item's
 * state before the scene loads, with type 1 for balls. OpenStore, Tile, Separator and State read
 * the screen and controller built by the latest Start, so they come after it. CloseUnlock waits
 * for the unlock popup, closes it and lets its close handler run before the next step.
 */
using System.Linq;
using Telretor.Application;
using Telretor.Application.Misc;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rules the store job rests on: the counts of what is left to buy, and each way a tile
	/// unlocks, tapped in the store itself.
	/// </summary>
	public class StoreRules : Play
	{
		/// <summary>
		/// Menu, store button, the store shown in full; with plates true, their section.
		/// </summary>
		void OpenStore(bool plates = false)
		{
			Tap(c.screens.menu.buttons.store);
			WaitFor(Controller.State.STORE, 2);
			Wait(1);
			if (plates)
			{
				// The store opens on balls, and section2 holds the plates.
				Tap(c.screens.store.buttons.section2);
			}
		}

		DisplayStoreElement Tile(Item.Type type, int index)
		{
			// This throws when no tile has that type and index.
			return c.screens.store.elements.GetElements().Cast<DisplayStoreElement>().First(tile => tile.GetItem().type == type && tile.GetItem().index == index);
		}

		string Separator(string name)
		{
			// Returns the separator's count text, such as "1/2", found by its name text.
			return c.screens.store.separators.GetElements().Cast<DisplayStoreSeparator>().First(separator => separator.texts.name.text == name).texts.count.text;
		}

		Item.State State(Item.Type type, int index) => c.controllers.store.GetItemByIndex(type, index).state;

		/// <summary>
		/// Unlock popup closed, its close handler run.
		/// </summary>
		void CloseUnlock()
		{
			Wait(1);
			Tap(c.popups.unlock.index.buttons.close);
			Wait(1);
		}

		[Fact]
		public void LockedItemsAreCountedForCoinsAndMissionsAndSeparatorsCountOwnedOfAll()
		{
			// Ball 3 owned; ball 9 needs 2 missions passed and only 1 is.
			StartAtMenu(("values.currency", 250), ("missions.index", 1), ("store.element.1.3.state", (int)Item.State.NORMAL), ("store.element.1.6.state", (int)Item.State.NORMAL));
			var store = c.controllers.store;
			// Counts are taken with and without the flag, on 250 coins with one mission passed.
			Assert.Equal(2, store.GetCurrencyItemsCount(Item.Type.BALL));
			Assert.Equal(1, store.GetCurrencyItemsCount(Item.Type.BALL, true));

			// A second start on the same data keeps the owned balls 3 and 6 and adds coins and a
			// second mission, and both counts rise by one.
			Start(("values.currency", 300), ("missions.index", 2));
			store = c.controllers.store;
			Assert.Equal(3, store.GetCurrencyItemsCount(Item.Type.BALL));
			Assert.Equal(2, store.GetCurrencyItemsCount(Item.Type.BALL, true));
			OpenStore();
			Assert.Equal("1/2", Separator("FLAG BALLS"));
			Assert.Equal("0/1", Separator("VIDEO BALLS"));
			Assert.Equal("0/1", Separator("CHALLENGE BALLS"));
			Tap(Tile(Item.Type.BALL, 7));
			CloseUnlock();
			// Ball 7 is the other flag ball. Once bought, its separator reads 2/2.
			Assert.Equal("2/2", Separator("FLAG BALLS"));
			Assert.Equal(3, store.GetCurrencyItemsCount(Item.Type.BALL));
			// After the purchase the flagged count falls from 2 to 0, while the plain count stays
			// 3.
			Assert.Equal(0, store.GetCurrencyItemsCount(Item.Type.BALL, true));
		}

		[Fact]
		public void APlateBoughtWithExactCoinsIsTheOnlySelectedPlateAndStaysBought()
		{
			StartAtMenu(("values.currency", 250));
			OpenStore(true);
			Tap(Tile(Item.Type.PLATE, 2));
			// Plate 2 costs all 250 coins.
			Assert.Equal(0, Coins);
			CloseUnlock();

			Start();
			Assert.Equal(0, Coins);
			Assert.Equal(Item.State.SELECTED, State(Item.Type.PLATE, 2));
			Assert.Equal(Item.State.NORMAL, State(Item.Type.PLATE, 0));
			// The new plate replaces plate 0 as selected, and the ball selection is untouched.
			Assert.Equal(Item.State.SELECTED, State(Item.Type.BALL, 0));
			OpenStore(true);
			// Going back to the owned plate 0 is free and deselects plate 2.
			Tap(Tile(Item.Type.PLATE, 0));
			Assert.Equal(Item.State.NORMAL, State(Item.Type.PLATE, 2));
			Assert.Equal(0, c.controllers.store.GetCurrentIndex(Item.Type.PLATE));
			Assert.Equal(Item.State.SELECTED, State(Item.Type.BALL, 0));
		}

		[Fact]
		public void AVideoItemUnlocksWithItsLastWatchedVideoAndARefusedOneChangesNothing()
		{
			StartAtMenu();
			OpenStore();
			var tile = Tile(Item.Type.BALL, 8);
			AdsManager.Instance.videoWatched = false;
			Tap(tile);
			Wait(0.5);
			// A refused video leaves the item's count of videos still needed at 2.
			Assert.Equal(2, tile.GetItem().video);
			Assert.Equal("2", tile.states.video.text.text);
			AdsManager.Instance.videoWatched = true;
			Tap(tile);
			Wait(0.5);
			Assert.Equal(Item.State.LOCKED, State(Item.Type.BALL, 8));
			// One watched video brings the count to 1, and the ball stays locked.
			Assert.Equal("1", tile.states.video.text.text);

			StartAtMenu();
			// The count left is kept across a restart.
			Assert.Equal(1, c.controllers.store.GetItemByIndex(Item.Type.BALL, 8).video);
			OpenStore();
			Tap(Tile(Item.Type.BALL, 8));
			Assert.Equal(Item.State.SELECTED, State(Item.Type.BALL, 8));
			CloseUnlock();
			Assert.Equal(8, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
			// The last video unlocks and selects ball 8 without spending coins.
			Assert.Equal(0, Coins);
		}

		[Fact]
		public void AMissionItemStaysLockedUntilEnoughMissionsAreCompleteThenSellsForCoins()
		{
			// Mission 3 with one skipped: one complete, ball 9 needs two.
			StartAtMenu(("values.currency", 500), ("missions.index", 2), ("missions.skipped", 1));
			OpenStore();
			Tap(Tile(Item.Type.BALL, 9));
			Wait(0.5);
			Assert.Equal(Item.State.LOCKED, State(Item.Type.BALL, 9));
			Assert.Equal(500, Coins);
			// No coins are taken, and the tile's mission text reads 1.
			Assert.Equal("1", Tile(Item.Type.BALL, 9).states.mission.text.text);

			// With no skip, both missions before index 2 count as complete, so ball 9 sells for
			// 200 of the 500 coins.
			Start(("missions.skipped", 0));
			OpenStore();
			Tap(Tile(Item.Type.BALL, 9));
			Assert.Equal(300, Coins);
			Assert.Equal(Item.State.SELECTED, State(Item.Type.BALL, 9));
		}
	}
}
