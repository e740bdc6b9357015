/*
 * Platform element. On create it moves under the environment's parent, destroys its trampoline and
 * boost nodes, and takes its texture from the environment index. Character reads its speed on
 * landing and uses its index to stop the tweens of a whole plate group. EnableColliders stretches
 * both boxes to 15.63 × index along z, centered at half that length so they start at local z 0.
 * Example: index 2 gives a length of 31.26 and a center of 15.63.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
	public class Plate : Element
	{
		[Header("Plate references")]
		public Trampoline trampoline;
		public Boost boost;
		[Header("Plate references")]
		public BoxCollider collider1;
		public BoxCollider collider2;
		protected double speed;
		protected int index;
		protected override void OnCreate()
		{
			base.OnCreate();
			SetParent(controller.environment.parent, false);
			trampoline.Destroy();
			boost.Destroy();
			UpdateTexture();
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		public virtual void EnableColliders(int index)
		{
			collider1.enabled = true;
			collider2.enabled = true;
			collider1.center = new Vector3(0, -0.8f, 15.63f * index / 2);
			collider1.size = new Vector3(6, 2, 15.63f * index);
			collider2.center = new Vector3(0, -0, 15.63f * index / 2);
			collider2.size = new Vector3(6, 2, 15.63f * index);
		}
		public virtual void DisableColliders()
		{
			collider1.enabled = false;
			collider2.enabled = false;
		}
		public virtual void SetSpeed(double speed)
		{
			this.speed = speed;
		}
		public virtual double GetSpeed()
		{
			return speed;
		}
		public virtual void SetIndex(int index)
		{
			this.index = index;
		}
		public virtual int GetIndex()
		{
			return index;
		}
		protected virtual void UpdateTexture()
		{
			this.SetTexture("Plates/" + controller.environment.index.plate);
		}
		protected override void Update()
		{
			base.Update();
			collider1.center = new Vector3(collider1.center.x, collider1.center.y, collider1.center.z);
			collider2.center = new Vector3(collider2.center.x, collider2.center.y, collider2.center.z);
		}
	}
}
