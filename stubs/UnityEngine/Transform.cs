// Stands in for the Unity engine's Transform: a parent hierarchy of position, scale and euler
// angles. World values compose by offset and component-wise scale; rotation moves nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		#region Hierarchy

		public Transform parent => parentTransform;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			bool active = gameObject.activeInHierarchy;
			Vector3 world = position, scale = lossyScale, euler = eulerAngles;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				localScale = Vector3.Divide(scale, p == null ? Vector3.one : p.lossyScale);
				eulerAngles = euler;
			}
			if (!active && gameObject.activeInHierarchy)
				gameObject.Activate();
		}

		#endregion

		#region World values

		public Vector3 position
		{
			// A parent's rotation is ignored when placing a child, while Unity rotates the child's
			// offset with its parent.
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
			set => localPosition = parent == null ? value : Vector3.Divide(value - parent.position, parent.lossyScale);
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 eulerAngles
		{
			// Angles add component by component and are never wrapped. Unity composes them as
			// rotations and reports each within 0 to 360.
			get => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
			set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
		}

		// Turns the euler angles by angle about the axis and swings the position round the point.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var k = axis / axis.magnitude;
			var v = position - point;
			float r = angle * (float)System.Math.PI / 180, cos = (float)System.Math.Cos(r), sin = (float)System.Math.Sin(r);
			var cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
			float dot = k.x * v.x + k.y * v.y + k.z * v.z;
			if (v.magnitude > 0)
				position = point + v * cos + cross * sin + k * (dot * (1 - cos));
			eulerAngles += k * angle;
		}

		#endregion
	}
}
