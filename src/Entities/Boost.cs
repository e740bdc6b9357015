/*
 * Pickup type that Element's trigger dispatch resolves for BOOST-tagged colliders.
 */
using UnityEngine;
namespace Telretor.Application.Entities
{
	public class Boost : Element
	{
		protected override void OnCreate()
		{
			base.OnCreate();
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
	}
}
