/*
 * Base for pooled scene objects. It maps Unity physics callbacks, by the other object's tag, onto
 * typed virtual hooks that are empty here and overridden by subclasses. Each frame it applies the
 * environment color. During GAME it destroys itself once it falls 100 units behind the character
 * along z. The visibility callbacks are overridden with empty bodies, so Node's own handling of
 * them does not run.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
	using Application;
	public class Element : Entity
	{
		protected override void OnCreate()
		{
			base.OnCreate();
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}
		protected override void OnBecameInvisible()
		{
		}
		protected override void OnBecameVisible()
		{
		}
		/// <summary>
		/// Other tags are ignored. If a tagged object lacks the matching component, GetComponent
		/// returns null and the hook receives that null.
		/// </summary>
		protected virtual void OnCollisionEnter(Collision collision)
		{
			switch(collision.gameObject.tag)
			{
				case "CHARACTER":
					OnCollisionEnterWithCharacter(collision, collision.gameObject.GetComponent<Character>());
				break;
				case "PLATE":
					OnCollisionEnterWithPlate(collision, collision.gameObject.GetComponent<Plate>());
				break;
				case "TRAMPOLINE":
					OnCollisionEnterWithTrampoline(collision, collision.gameObject.GetComponent<Trampoline>());
				break;
			}
		}
		protected virtual void OnCollisionExit(Collision collision)
		{
			switch(collision.gameObject.tag)
			{
				case "CHARACTER":
					OnCollisionExitWithCharacter(collision, collision.gameObject.GetComponent<Character>());
				break;
				case "PLATE":
					OnCollisionExitWithPlate(collision, collision.gameObject.GetComponent<Plate>());
				break;
				case "TRAMPOLINE":
					OnCollisionExitWithTrampoline(collision, collision.gameObject.GetComponent<Trampoline>());
				break;
			}
		}
		/// <summary>
		/// Stay callbacks dispatch only PLATE collisions and BOOST triggers. Collisions never route
		/// BOOST or COIN, and triggers never route CHARACTER.
		/// </summary>
		protected virtual void OnCollisionStay(Collision collision)
		{
			switch(collision.gameObject.tag)
			{
				case "PLATE":
					OnCollisionStayWithPlate(collision, collision.gameObject.GetComponent<Plate>());
				break;
			}
		}
		protected virtual void OnTriggerEnter(Collider collider)
		{
			switch(collider.gameObject.tag)
			{
				case "PLATE":
					OnTriggerEnterWithPlate(collider, collider.gameObject.GetComponent<Plate>());
				break;
				case "TRAMPOLINE":
					OnTriggerEnterWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>());
				break;
				case "BOOST":
					OnTriggerEnterWithBoost(collider, collider.gameObject.GetComponent<Boost>());
				break;
				case "COIN":
					OnTriggerEnterWithCoin(collider, collider.gameObject.GetComponent<Coin>());
				break;
			}
		}
		protected virtual void OnTriggerExit(Collider collider)
		{
			switch(collider.gameObject.tag)
			{
				case "PLATE":
					OnTriggerExitWithPlate(collider, collider.gameObject.GetComponent<Plate>());
				break;
				case "TRAMPOLINE":
					OnTriggerExitWithTrampoline(collider, collider.gameObject.GetComponent<Trampoline>());
				break;
				case "BOOST":
					OnTriggerExitWithBoost(collider, collider.gameObject.GetComponent<Boost>());
				break;
				case "COIN":
					OnTriggerExitWithCoin(collider, collider.gameObject.GetComponent<Coin>());
				break;
			}
		}
		protected virtual void OnTriggerStay(Collider collider)
		{
			switch(collider.gameObject.tag)
			{
				case "BOOST":
					OnTriggerStayWithBoost(collider, collider.gameObject.GetComponent<Boost>());
				break;
			}
		}
		protected virtual void OnTriggerStayWithBoost(Collider collider, Boost boost)
		{
		}
		protected virtual void OnTriggerEnterWithPlate(Collider collider, Plate plate)
		{
		}
		protected virtual void OnTriggerEnterWithTrampoline(Collider collider, Trampoline trampoline)
		{
		}
		protected virtual void OnTriggerEnterWithBoost(Collider collider, Boost boost)
		{
		}
		protected virtual void OnTriggerEnterWithCoin(Collider collider, Coin coin)
		{
		}
		protected virtual void OnTriggerExitWithPlate(Collider collider, Plate plate)
		{
		}
		protected virtual void OnTriggerExitWithTrampoline(Collider collider, Trampoline trampoline)
		{
		}
		protected virtual void OnTriggerExitWithBoost(Collider collider, Boost boost)
		{
		}
		protected virtual void OnTriggerExitWithCoin(Collider collider, Coin coin)
		{
		}
		protected virtual void OnCollisionStayWithPlate(Collision collision, Plate plate)
		{
		}
		protected virtual void OnCollisionEnterWithCharacter(Collision collision, Character character)
		{
		}
		protected virtual void OnCollisionEnterWithPlate(Collision collision, Plate plate)
		{
		}
		protected virtual void OnCollisionEnterWithTrampoline(Collision collision, Trampoline trampoline)
		{
		}
		protected virtual void OnCollisionExitWithCharacter(Collision collision, Character character)
		{
		}
		protected virtual void OnCollisionExitWithPlate(Collision collision, Plate plate)
		{
		}
		protected virtual void OnCollisionExitWithTrampoline(Collision collision, Trampoline trampoline)
		{
		}
		protected virtual void UpdateColor()
		{
			SetColor(controller.environment.GetColor());
		}
		protected override void Update()
		{
			base.Update();
			// Runs every frame; subclasses with an empty UpdateColor opt out of the tint.
			UpdateColor();
			
			if(controller.state == Controller.State.GAME)
			{
				// Example: with the character at z=250, an element at z=149 is below 150 and is
				// culled. Each direct child that has a Node is destroyed before the element
				// itself.
				if(transform.position.z < controller.character.transform.position.z - 100)
				{
					foreach(Transform child in transform)
					{
						Node node = child.GetComponent<Node>();
						if(node != null)
						{
							node.Destroy();
						}
					}
					Destroy();
				}
			}
		}
	}
}
