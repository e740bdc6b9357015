/*
 * Tracks a run's score, best score, airtime bonus and currency, and keeps best and currency in
 * Storage. Controller-state hooks drive it. Reset reloads from Storage, so Save has to run first
 * or progress is lost, and OnMenu does exactly that. During GAME, UpdateGame adds a point per call
 * and grows the airtime counter that OnTimeStart begins and OnTimeFinish pays into the score. Most
 * changes end in UpdateData, which refreshes the currency text and the game screen.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application
{
	using Entities;
	public class Counter : Entity
	{
		public struct Score
		{
			public int current;
			public int best;
			/// <summary>
			/// Set once the stored best is passed in this run; it limits OnBest to one call per
			/// Reset and gates Save's score upload.
			/// </summary>
			public bool update;
		}
		[System.Serializable]
		public struct Texts
		{
			public Telretor.Entities.Text currency;
			public Telretor.Entities.Text time;
		}
		public struct Values
		{
			public Score score;
			public int time;
			public int games;
			public int currency;
		}
		[HideInInspector] public Values values;
		[HideInInspector] public bool reset;
		[Header("Game references")]
		public Node currency;
		public Texts texts;
		protected override void OnStart()
		{
			Reset();
		}
		public virtual void OnMenu()
		{
			Save();
			Reset();
		}
		public virtual void OnGame()
		{
			// Entering from MENU or FINISH reloads stored values, while a REVIVE entry keeps the
			// current score.
			switch(controller.p)
			{
				case Controller.State.MENU:
				case Controller.State.FINISH:
					Reset();
					break;
			}
			// reset becomes true only from REVIVE and false from MENU or FINISH; other states
			// leave it unchanged, and nothing in this class reads it.
			switch(controller.p)
			{
				case Controller.State.MENU:
				case Controller.State.FINISH:
					reset = false;
				break;
				case Controller.State.REVIVE:
					reset = true;
				break;
			}
		}
		public virtual void OnFinish()
		{
			Save();
		}
		public virtual void OnRevive()
		{
			Save();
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
		public virtual void OnScore(int value = 1)
		{
			// Points count only in GAME. Example: best 5, current 5, value 1 gives current 6 > 5,
			// so OnBest fires and best becomes 6; reaching 7 skips OnBest because update is
			// already true.
			if(controller.state == Controller.State.GAME)
			{
				values.score.current += value;
				if(!values.score.update && values.score.current > values.score.best)
				{
					OnBest();
				}
				values.score.best = Math.Max(values.score.current, values.score.best);
				UpdateData();
				controller.controllers.mission.OnScore(value);
			}
		}
		public virtual void OnCurrency(int value = 1)
		{
			// Currency is added in any state; the node pulses to 1.1 scale and back to 1.
			values.currency += value;
			currency.
				Sequence(
					currency.Scale(0.1, 1.1).SetEase(Ease.OutSine),
					currency.Scale(0.1, 1).SetEase(Ease.InSine));
			UpdateData();
		}
		public virtual void OnTimeStart()
		{
			// Cashes out any running airtime first, so a new trampoline never discards an unpaid
			// count.
			OnTimeFinish();
			values.time = 1;
			controller.screens.game.OnTimeStart();
		}
		public virtual void OnTimeFinish()
		{
			// Guards repeat calls, such as every plate landing, while no airtime run is active.
			if(values.time > 0)
			{
				texts.time.Create();
				texts.time.StopTweens();
				texts.time.SetFade(1);
				texts.time.SetScale(1);
				texts.time.SetRotation(Math.Random(-5, 5));
				texts.time.SetData(values.time);
				texts.time.
					Spawn(
						texts.time.
							Sequence(
								texts.time.Scale(0.1, 1.5),
								texts.time.Scale(0.15, 0.8),
								texts.time.Fade(0.3, 0),
								texts.time.Finish(delegate(){texts.time.Destroy();})
							)
					);
				// Airtime pays its count as points; OnTimeStart followed by 30 UpdateGame calls
				// gives time 31, so 31 points, still only in GAME.
				OnScore(values.time);
				values.time = 0;
				controller.screens.game.OnTimeFinish();
				if(Math.Probably(50))
				{
					controller.environment.UpdateColor();
				}
			}
		}
		public virtual void OnLose()
		{
			OnTimeFinish();
			texts.time.Destroy();
			Save();
		}
		protected virtual void OnBest()
		{
			values.score.update = true;
			// Runs before best is raised, so the value here is the old best; with a stored best of
			// 0 no environment effect is played.
			if(values.score.best > 0)
			{
				controller.environment.OnBest();
			}
		}
		public virtual void Reset()
		{
			values.score.update = false;
			values.score.current = 0;
			// Discards unsaved best and currency by reloading them.
			values.score.best = Storage.GetInt("values.score.best", 0);
			values.currency = Storage.GetInt("values.currency", 0);
			UpdateData();
		}
		public virtual void Save()
		{
			Storage.SetInt("values.score.best", (values.score.best));
			Storage.SetInt("values.currency", values.currency);
			if(values.score.update)
			{
				AdsManager.Instance.UploadScore(0, values.score.best);
			}
			Storage.Save();
		}
		public virtual void UpdateMenu()
		{
		}
		public virtual void UpdateGame()
		{
			// Each call adds one point and, while an airtime run is active, one airtime tick.
			OnScore();
			if(values.time > 0)
			{
				values.time ++;
			}
			UpdateData();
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
		public virtual void UpdateData()
		{
			texts.currency.SetData(values.currency);
			controller.screens.game.UpdateData();
		}
	}
}
