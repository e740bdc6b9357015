/*
 * Node subclass that adds the Controller reference used by all game entities.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
	using Application;
	public class Entity : Node
	{
		[Header("Entity references")]
		public Controller controller;
	}
}
