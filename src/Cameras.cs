using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application
{
	using Entities;
	/// <summary>
	/// The camera rig: main holds the Camera, parent is the rig that Control moves after the ball.
	/// </summary>
	public class Cameras : Entity
	{
		[Header("Cameras references")]
		public Node main;
		public Node parent;
	}
}
