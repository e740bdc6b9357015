/*
 * Player ball. Element's tag dispatch routes plate, trampoline, boost and coin contacts here.
 * Those handlers change the shared speed, trampoline, ground and boost fields, start camera
 * field-of-view tweens and notify Counter and mission. UpdateGame turns these fields into velocity
 * and checks whether the ball has dropped far enough below nearby plates to lose. Update spins the
 * ball and moves the content node along with it while the game is not paused.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Audio;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
	using Application;
	public class Character : Ball
	{
		[System.Serializable]
		public struct AudioSources
		{
			public AudioSource boost;
			public AudioSource plate;
			public AudioSource trampoline;
		}
		[System.Serializable]
		public struct AudioSourcesStates
		{
			public State coin;
		}
		[Header("Audio sources references")]
		public AudioSources audioSources;
		public AudioSourcesStates audioSourcesStates;
		[Header("Character references")]
		public Node content;
		public Node decoration;
		[Header("Character settings")]
		public double rotationDecreaseFactor;
		public double speedDecreaseFactor;
		public double speedStart;
		public double speedMin;
		/// <summary>
		/// Base forward speed. It is taken from the plate on landing, decays toward speedMin while
		/// airborne, and is zeroed after a trampoline launch.
		/// </summary>
		protected double speed;
		protected double rotation;
		/// <summary>
		/// Launch weight, set to 1 by a trampoline and lowered by 0.01 on each UpdateGame call, so
		/// 100 calls bring it back to 0.
		/// </summary>
		protected double trampoline;
		protected bool ground;
		/// <summary>
		/// True after creation or a boost pickup and cleared on landing; while true, a trampoline
		/// adds 10 speed.
		/// </summary>
		protected bool boost;

		protected override void OnCreate()
		{
			base.OnCreate();
			Debug.Log("Character. OnCreate");
			ground = false;
			boost = true;
			trampoline = 0;
			rotation = 0;
			speed = 0;
			SetScale(1);
			SetPosition(0, 0, 0);
			SetRotation(0, 0, 0);
			UpdateTexture();
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		protected override void OnCollisionStayWithPlate(Collision collision, Plate plate)
		{
			base.OnCollisionStayWithPlate(collision, plate);
		}
		protected override void OnCollisionEnterWithPlate(Collision collision, Plate plate)
		{
			base.OnCollisionEnterWithPlate(collision, plate);
		}
		protected override void OnCollisionExitWithPlate(Collision collision, Plate plate)
		{
			base.OnCollisionExitWithPlate(collision, plate);
		}
		protected override void OnCollisionEnterWithTrampoline(Collision collision, Trampoline trampoline)
		{
			base.OnCollisionEnterWithTrampoline(collision, trampoline);
		}
		protected override void OnCollisionExitWithTrampoline(Collision collision, Trampoline trampoline)
		{
			base.OnCollisionExitWithTrampoline(collision, trampoline);
		}
		protected override void OnTriggerEnterWithCoin(Collider collider, Coin coin)
		{
			base.OnTriggerEnterWithCoin(collider, coin);
			coin.Destroy();
			controller.counter.OnCurrency();
			controller.controllers.mission.OnCurrency();
			// The coin's own audio source plays, with the pitch argument taken from
			// audioSourcesStates.coin.Update(0.02).
			Sound.Play(coin.audioSources.coin, 1, audioSourcesStates.coin.Update(0.02));
		}
		protected override void OnTriggerExitWithCoin(Collider collider, Coin coin)
		{
			base.OnTriggerExitWithCoin(collider, coin);
		}
		protected override void OnTriggerEnterWithPlate(Collider collider, Plate plate)
		{
			base.OnTriggerEnterWithPlate(collider, plate);
			// The plate is 6 units wide times its X scale, and the band keeps a 0.1 margin on each
			// side. Example: a plate at x=0 with scale 1 gives the band (-2.9, 2.9); a ball at
			// x=2.95 is outside it and gets a 10 upward push.
			if(transform.position.x > plate.transform.position.x + 0.1 - 6 * plate.GetScaleX() / 2 &&
			   transform.position.x < plate.transform.position.x - 0.1 + 6 * plate.GetScaleX() / 2)
			{
			}else
			{
				SetVelocityY(10);
			}
			speed = plate.GetSpeed();
			OnGround(true);
			// Stops tweens on every live plate that shares this plate's index, so the whole group
			// stops together.
			foreach(Plate element in controller.elements.plate.GetElements())
			{
				if(element.states.create && element.GetIndex() == plate.GetIndex())
				{
					element.StopTweens();
				}
			}
			controller.counter.OnTimeFinish();
			Sound.Play(audioSources.plate, -1, -1);
		}
		protected override void OnTriggerExitWithPlate(Collider collider, Plate plate)
		{
			base.OnTriggerExitWithPlate(collider, plate);
			OnGround(false);
		}
		protected override void OnTriggerEnterWithTrampoline(Collider collider, Trampoline trampoline)
		{
			base.OnTriggerEnterWithTrampoline(collider, trampoline);
			OnGround(false);
			// Example: speed 20 with boost becomes 30, which adds 30²/100 = 9 to the Y velocity.
			if(boost)
			{
				speed += 10;
			}
			SetVelocity(
				GetVelocityX(),
				GetVelocityY() + Math.Pow(speed, 2) / 100,
				GetVelocityZ());
			this.trampoline = 1;
			speed = 0;
			// A running boost zoom takes priority; otherwise a trampoline zoom to 70 and back to
			// 60 is named so OnGround can find it.
			if(controller.cameras.main.GetTween("animation.boost") == null)
			{
				controller.cameras.main.
					Sequence(
						controller.cameras.main.Field(0.3, 70).SetEase(Ease.InSine),
						controller.cameras.main.Field(2, 60).SetEase(Ease.InOutSine),
						controller.cameras.main.Name("animation.trampoline"));
			}
			controller.counter.OnTimeStart();
			controller.controllers.mission.OnJump();
			Sound.Play(audioSources.trampoline, -1, -1);
		}
		protected override void OnTriggerEnterWithBoost(Collider collider, Boost boost)
		{
			base.OnTriggerEnterWithBoost(collider, boost);
			speed += 20;
			this.boost = true;
			// Stopping all camera tweens lets the boost zoom (80, then back to 60 over 5) replace
			// any trampoline zoom.
			controller.cameras.main.StopTweens();
			controller.cameras.main.
				Sequence(
					controller.cameras.main.Field(0.3, 80).SetEase(Ease.InSine),
					controller.cameras.main.Field(5, 60).SetEase(Ease.InOutSine),
					controller.cameras.main.Name("animation.boost"));
			controller.controllers.mission.OnBoost();
			Sound.Play(audioSources.boost, -1, -1);
		}
		protected override void OnTriggerExitWithTrampoline(Collider collider, Trampoline trampoline)
		{
			base.OnTriggerExitWithTrampoline(collider, trampoline);
		}
		protected override void OnTriggerExitWithBoost(Collider collider, Boost boost)
		{
			base.OnTriggerExitWithBoost(collider, boost);
		}
		protected override void OnTriggerStayWithBoost(Collider collider, Boost boost)
		{
			base.OnTriggerStayWithBoost(collider, boost);
		}
		protected virtual void OnGround(bool ground)
		{
			this.ground = ground;
			if(this.ground)
			{
				// Landing clears boost, so the next trampoline gets no bonus unless a new boost is
				// taken.
				boost = false;
				Vibration.Vibrate();
				// Decoration
				if(!decoration.states.create)
				{
					decoration.Create();
					decoration.SetScale(0.2);
					decoration.SetFade(1);
					decoration.
						Spawn(
							decoration.
								Sequence(
									decoration.Scale(0.13, 2)),
							decoration.
								Sequence(
									decoration.Fade(0.13, 0.1),
									decoration.Finish(delegate(){decoration.Destroy();})));
				}

				// Looping sequence that spawns a streak every 0.05 under content until
				// StopTween("animation") runs when the ball leaves the ground.
				this.
					Sequence(
						this.Delay(0.05),
						this.Finish(
							 	delegate()
							 	{
							 		CharacterDecoration3 decoration = (CharacterDecoration3)controller.elements.characterDecoration3.Create();
							 		double force = 10;
							 		Vector3 direction = new Vector3(Math.Random(-0.25, 0.25), -1, 0);
									decoration.SetParent(content, false);
									decoration.element.StopTweens();
									decoration.element.SetScale(0.5, Math.Random(1, 3), 1);
									decoration.element.SetPosition(0, 0, 0.5);
									// Rotating by atan2 plus 90 degrees aligns the streak's long Y
									// axis with its direction. Example: direction (0,-1) gives
									// -90+90 = 0 degrees.
									decoration.element.SetRotation(0, 0, Math.Rad2Deg(Math.Atan2(direction.y, direction.x)) + 90);
									decoration.element.
										Sequence(
											decoration.element.MoveBy(1, force * direction.x, force * direction.y, force * direction.z),
											decoration.element.Finish(delegate(){decoration.Destroy();}));
								}),
						this.Name("animation"),
						this.Loops());
				// Landing speeds any running zoom up tenfold so it ends quickly.
				if(controller.cameras.main.GetTween("animation.boost") != null)
				{
					controller.cameras.main.GetTween("animation.boost").timeScale = 10;
				}
				if(controller.cameras.main.GetTween("animation.trampoline") != null)
				{
					controller.cameras.main.GetTween("animation.trampoline").timeScale = 10;
				}
			}else
			{
				this.StopTween("animation");
			}
		}
		public virtual void OnMenu()
		{
		}
		public virtual void OnReady()
		{
			Create();
			SetSimulate(false);
		}
		public virtual void OnGame()
		{
			Debug.Log("Character. ongame");
			Create();
			SetSimulate(true);
			// Starting spin of 20 decays through UpdateRotation.
			speed = speedStart;
			rotation = 20;
			controller.cameras.main.
				Sequence(
					controller.cameras.main.Field(1.5, 60).SetEase(Ease.OutSine));
		}
		public virtual void OnFinish()
		{
		}
		public virtual void OnRevive()
		{
		}
		public virtual void OnStore()
		{
		}
		public virtual void OnRent()
		{
		}
		public virtual void OnMore()
		{
		}
		public virtual void OnWheel()
		{
		}
		public virtual void OnCapture()
		{
		}
		public virtual void OnPromotion()
		{
		}
		public virtual void OnLose()
		{
			this.
				Sequence(
					this.Scale(1, 0.0),
					this.Finish(delegate(){Destroy();}));
		}
		public virtual bool GetBoost()
		{
			return boost;
		}
		protected virtual void UpdateTexture()
		{
			this.SetTexture("Balls/" + controller.environment.index.ball);
		}
		public virtual void UpdateMenu()
		{
		}
		public virtual void UpdateGame()
		{
			// Z velocity is speed plus up to 80 from the launch weight, so right after a
			// trampoline it is 0 + 80, with a small extra downward pull on Y.
			SetVelocity(
				GetVelocityX(),
				GetVelocityY() + Math.Lerp(0, -0.01, trampoline),
				 speed + Math.Lerp(0, 80, trampoline));
			trampoline -= 0.01;
			if(ground)
			{
				// On the ground the spin follows Z velocity; in the air speed drops by
				// speedDecreaseFactor per call, never below speedMin.
				rotation = GetVelocityZ() / 2;
			}else
			{
				speed = Math.Max(speedMin, speed - speedDecreaseFactor);
			}
			// min and max start at the ball's own height, so with no nearby plates the threshold
			// equals y and no loss is possible.
			float min = transform.position.y;
			float max = transform.position.y;
			float threshold;
			foreach(Plate plate in controller.elements.plate.GetElements())
			{
				if(plate.states.create)
				{
					// A plate whose span (z, z+12) contains the ball sets min; otherwise one
					// within 12 units ahead sets max. Later plates in the list overwrite earlier
					// ones.
					if(transform.position.z > plate.transform.position.z)
					{
						if(transform.position.z < plate.transform.position.z + 12)
						{
							min = plate.transform.position.y - 60;
							continue;
						}
					}
					if(transform.position.z > plate.transform.position.z - 12)
					{
						if(transform.position.z < plate.transform.position.z + 12)
						{
							max = plate.transform.position.y - 60;
						}
					}
				}
			}
			// Example: ball over a plate at y=10 gives min=-50; with no plate ahead, max stays at
			// the ball's y=0, so the threshold is -25.
			threshold = (min + max) / 2;
			if(transform.position.y < threshold)
			{
				controller.ChangeState(Controller.State.LOSE);
			}
		}
		public virtual void UpdateFinish()
		{
		}
		public virtual void UpdateRevive()
		{
		}
		public virtual void UpdateStore()
		{
		}
		public virtual void UpdateRent()
		{
		}
		public virtual void UpdateMore()
		{
		}
		public virtual void UpdateWheel()
		{
		}
		public virtual void UpdateCapture()
		{
		}
		public virtual void UpdatePromotion()
		{
		}
		protected virtual void UpdateRotation()
		{
			// The negative spin is clamped to 0, so the ball stops turning once rotation has
			// decayed past zero.
			transform.RotateAround(transform.position, new Vector3(1, 0, 0), (float)Math.Max(0, rotation));
			rotation -= rotationDecreaseFactor;
		}
		protected virtual void UpdateContent()
		{
			// Only position is copied, not rotation, so content follows the ball without its spin.
			content.SetPosition(transform.position.x, transform.position.y, transform.position.z);
		}
		protected override void Update()
		{
			base.Update();
			if(!pause.state)
			{
				UpdateRotation();
				UpdateContent();
			}
		}
	}
}
