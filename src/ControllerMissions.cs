/*
 * Keeps the player's current mission and the count of skipped missions, both loaded from and saved
 * to storage. Game events are forwarded to the mission, and progress events only while the state
 * is GAME. A finish that leaves the mission COMPLETE replaces it with the next one. Advancing, by
 * completion or skip, always saves at once.
 */
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application
{
	public class ControllerMissions : Entity
	{
		// The Mission type integrated variable
		protected Mission mission;

		// The int type integrated variable
		protected int skipped;

		#region Awake / Start

		protected override void OnStart() {
			base.OnStart();

			skipped = Storage.GetInt("missions.skipped", 0);

			// Storage keeps the index minus one, so an empty store gives mission 1; Save writes it
			// back the same way, e.g. mission 3 is stored as 2.
			mission = new Mission(controller, (Storage.GetInt("missions.index", 0) + 1));
		}

        #endregion

        #region Menu / Game / Finish / Revive

		public virtual void OnMenu() {
			mission.OnMenu();
		}

		public virtual void OnGame() {
			mission.OnGame();
		}

		public virtual void OnFinish() {
			mission.OnFinish();

			switch(mission.state) {
				case Mission.State.COMPLETE: { NextMission(); break; }
			}
		}

		public virtual void OnRevive() {
			mission.OnRevive();
		}

		public virtual void OnStore() {
			mission.OnStore();
		}

		public virtual void OnRent() {
			mission.OnRent();
		}

		public virtual void OnMore() {
			mission.OnMore();
		}

		public virtual void OnWheel() {
			mission.OnWheel();
		}

		public virtual void OnCapture() {
			mission.OnCapture();
		}

		public virtual void OnPromotion() {
			mission.OnPromotion();
		}

        #endregion

        #region Currency / Score / Jump

        /// <summary>
        /// Ignored outside GAME, so coins gained in menus or the store add no mission progress.
        /// </summary>
        public virtual void OnCurrency(int value = 1) {
			switch(controller.state) {
				case Controller.State.GAME: {
					mission.OnCurrency(value);
					break;
				}
			}
		}

		public virtual void OnScore(int value = 1) {
			switch(controller.state) {
				case Controller.State.GAME: {
					mission.OnScore(value);
					break;
				}
			}
		}

		public virtual void OnJump(int value = 1) {
			switch(controller.state) {
				case Controller.State.GAME: {
					mission.OnJump(value);
					break;
				}
			}
		}

		public virtual void OnBoost(int value = 1) {
			switch(controller.state) {
				case Controller.State.GAME: {
					mission.OnBoost(value);
					break;
				}
			}
		}

		#endregion

		#region Mission manipulations

		public virtual void NextMission() {
			mission = new Mission(controller, mission.index + 1);

			Save();
		}

		public virtual void SkipMission() {
			// Counted before NextMission so that its Save writes the new skip total.
			skipped++;

			NextMission();
		}

		protected virtual void Save() {
			Storage.SetInt("missions.index", GetCurrentMissionIndex() - 1);
			Storage.SetInt("missions.skipped", skipped);

			Storage.Save();
		}

        #endregion

        #region Get

        public virtual Mission GetCurrentMission() {
			return mission;
		}

		public virtual int GetCurrentMissionIndex() {
			return mission.GetIndex();
		}

		public virtual string GetCurrentMissionDescription() {
			return mission.GetDescription();
		}

		public virtual int GetCompleteMissions() {
			// Missions passed minus skips. Example: on mission 6 with 2 skipped, 6 - 2 - 1 gives 3
			// completed.
			return (mission.GetIndex() - skipped - 1);
		}

        #endregion
    }
}
