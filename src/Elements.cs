/*
 * Holds the object pools for scenery, plates, pickups, character effects and wheel particles, and
 * fans Clear, Pause and Resume out to each pool in turn. The currency pool is referenced here but
 * is not included in the three fan-out methods.
 */
using UnityEngine;
using Telretor.Utils;

namespace Telretor.Application
{
	using Entities;
	public class Elements : MonoBehaviour
	{
		[Header("Elements references")]
		public Pool decoration1;
		public Pool decoration2;
		public Pool decoration3;
		public Pool plate;
		public Pool boost;
		public Pool coin;
		public Pool characterDecoration1;
		public Pool characterDecoration2;
		public Pool characterDecoration3;
		public Pool currency;
		public Pool wheelParticle;
		public virtual void Clear()
		{
			decoration1.Clear();
			decoration2.Clear();
			decoration3.Clear();
			plate.Clear();
			boost.Clear();
			coin.Clear();
			characterDecoration1.Clear();
			characterDecoration2.Clear();
			characterDecoration3.Clear();
			wheelParticle.Clear();
		}
		public virtual void Pause()
		{
			decoration1.Pause();
			decoration2.Pause();
			decoration3.Pause();
			plate.Pause();
			boost.Pause();
			coin.Pause();
			characterDecoration1.Pause();
			characterDecoration2.Pause();
			characterDecoration3.Pause();
			wheelParticle.Pause();
		}
		public virtual void Resume()
		{
			decoration1.Resume();
			decoration2.Resume();
			decoration3.Resume();
			plate.Resume();
			boost.Resume();
			coin.Resume();
			characterDecoration1.Resume();
			characterDecoration2.Resume();
			characterDecoration3.Resume();
			wheelParticle.Resume();
		}
	}
}
