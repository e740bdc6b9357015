/*
 * Turns a pointer drag into sideways movement of the character and a camera that follows it.
 * OnPointerDown binds the drag and stores an offset between the character and the pointer.
 * OnPointerUpdate turns each new pointer position into a target and a per-frame step. UpdateGame
 * then moves the character toward that target and places the camera from the result. Reset,
 * reached from pointer up, menu, finish and lose, unbinds the drag.
 */
using UnityEngine;
using Telretor.Application.Entities;

namespace Telretor.Application
{
	public class Control : Entity
	{
		// The bool type references variables
		protected bool bind;
		protected bool state;
		protected bool direction;

		// The Vector 2 references variables
		protected Vector2 start;
		protected Vector2 finish;
		protected Vector2 current;

		// The float type references variables
		protected float step;
		/// <summary>
		/// Character x minus the scaled pointer offset from the screen centre at press time, so the
		/// character keeps its place relative to the finger.
		/// </summary>
		protected float position;
		protected float destination;

		// The float type integrated variables
		[Header("Control settings")]
		public float scale;
		public float factor;

		[Space]
		public float cameraPositionRange;
		public float cameraPositionFactor;

		[Space]
		public float elementPositionRange;

		#region Awake / Destroy

		protected override void OnCreate()
		{
			base.OnCreate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

        #endregion

        #region Set / Get

        public virtual void OnPointerDown() {
			switch(controller.state) {
				case Controller.State.READY: { controller.screens.ready.Hide(() => { controller.ChangeState(Controller.State.GAME); }); break; }
			}

			switch(controller.state) {
				// READY is listed too, so the press is bound whether or not the hide callback
				// above has already switched the state to GAME.
				case Controller.State.READY:
				case Controller.State.GAME: {
					bind = true;

					position = controller.character.transform.position.x - (controller.GetMousePosition().x - controller.GetWidth() / 2f) / scale;
					break;
				}
			}
		}

		public virtual void OnPointerUp() {
			Reset();
		}

		public virtual void OnPointerMove() {
			OnPointerUpdate();
		}

		public virtual void OnPointerUpdate() {
			switch(controller.state) {
				case Controller.State.GAME: {
					if(bind) {
						if(controller.character.states.create) {
							state = true;

							current.x = position + (controller.GetMousePosition().x - controller.GetWidth() / 2f) / scale;
							current.y = 0;

							start = controller.character.transform.position;

							// destination is the signed gap still to travel, and step is its share
							// per frame. Example: character at 2, target 4 and factor 10 give
							// destination -2, direction true and step 0.2, so the move takes about
							// ten frames.
							destination = start.x - current.x;

							direction = destination < 0;

							step = Math.Abs(destination) / factor;
						}
					}

					break;
				}
			}
		}

		#endregion

		#region Menu / Game / Revive / Lose

		public virtual void OnMenu() {
			Reset();
		}

		public virtual void OnGame() {
			
		}

		public virtual void OnFinish() {
			Reset();
		}

		public virtual void OnRevive() {
			
		}

		public virtual void OnStore() {
			
		}

		public virtual void OnRent() {

		}

		public virtual void OnMore() {
			
		}

        public virtual void OnWheel()
        {

        }

        public virtual void OnCapture() {

        }

        public virtual void OnPromotion() {

        }

        public virtual void OnLose() {
			Reset();
		}

		/// <summary>
		/// state is left as it is; with destination and step at zero, the next UpdateGame ends any
		/// running move on its first check.
		/// </summary>
		public virtual void Reset() {
			bind = false;

			destination = 0;

			step = 0;
		}

        #endregion

        #region Update

        public virtual void UpdateMenu() {
			
		}

		public virtual void UpdateGame() {
			if(controller.character.states.create) {
				// This local holds the character's new x, while this.destination holds the
				// remaining gap; both change by the same step.
				float destination = controller.character.transform.position.x;

				if(state) {
					if(direction) {
						this.destination += step;
						destination += step;

						if(this.destination >= 0) {
							state = false;

							start = current;
						}
					}
					else {
						this.destination -= step;
						destination -= step;

						if(this.destination <= 0) {
							state = false;

							start = current;
						}
					}
				}

				controller.character.SetPosition(Math.Range(destination, -elementPositionRange, elementPositionRange), controller.character.GetPositionY(), controller.character.GetPositionZ());

				// Calculations of camera position
				controller.cameras.parent.SetPosition(Math.Range(
					Math.Range(destination, -cameraPositionRange, cameraPositionRange) * cameraPositionFactor,
					-cameraPositionRange, cameraPositionRange),

					controller.character.GetPositionY(),
					controller.character.GetPositionZ()
				);
			}
		}

		public virtual void UpdateFinish() {
			
		}

		public virtual void UpdateRevive() {
			
		}

		public virtual void UpdateStore() {
			
		}

		public virtual void UpdateRent() {

		}

		public virtual void UpdateMore() {
			
		}

		public virtual void UpdateWheel() {

		}

        public virtual void UpdateCapture() {

        }

        public virtual void UpdatePromotion() {

        }

        #endregion
    }
}
