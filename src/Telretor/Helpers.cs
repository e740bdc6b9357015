/*
 * The node setters and tween verbs in their static form: each calls the Node member of the same
 * work. The colour tween lives here as an extension of Node, so Node itself has no member named
 * Color that would hide the Color type in its subclasses.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor
{
	#region Node

	/// <summary>
	/// These are plain static methods that take the node as first argument:
	/// Node_Color.SetColor(node, 1, 0, 0) reaches node.SetColor with alpha 1.
	/// </summary>
	public static class Node_Color
	{
		public static void SetColor(Node node, double r, double g, double b, double a = 1)
		{
			node.SetColor(r, g, b, a);
		}

		public static void SetFade(Node node, double fade)
		{
			node.SetFade(fade);
		}
	}

	public static class Node_Position
	{
		public static void SetPosition(Node node, double? x = null, double? y = null, double? z = null)
		{
			node.SetPosition(x, y, z);
		}
	}

	public static class Node_Scale
	{
		public static void SetScale(Node node, double scale)
		{
			node.SetScale(scale);
		}
	}

	public static class Node_Rotation
	{
		public static void SetRotation(Node node, double z)
		{
			node.SetRotation(z);
		}

		public static void SetRotation(Node node, double x, double y, double z)
		{
			node.SetRotation(x, y, z);
		}
	}

	public static class Node_Misc
	{
		public static void SetParent(Node node, Node parent, bool worldPositionStays = true)
		{
			node.SetParent(parent, worldPositionStays);
		}

		/// <summary>
		/// Forwards to Node.ChangeSprite, which only stores the sprite in the node's field.
		/// </summary>
		public static void SetSprite(Node node, Sprite sprite)
		{
			node.ChangeSprite(sprite);
		}
	}

	public static class Node_Progress
	{
		public static void SetProgress(Node node, double progress)
		{
			node.SetProgress(progress);
		}
	}

	public static class Node_Size
	{
		public static void SetSize(Node node, double x, double y)
		{
			node.SetSize(x, y);
		}
	}

	#endregion

	#region Tweener

	/// <summary>
	/// Only the two Color methods take this, so only they may be called as node.Color(...). Every
	/// other method in the Tweener classes is called with the node as first argument.
	/// </summary>
	public static class Tweener_Color
	{
		public static Tween Fade(Node node, double duration, double fade)
		{
			return node.Fade(duration, fade);
		}

		public static Tween Color(this Node node, double duration, double r, double g, double b, double a = 1)
		{
			// Each channel is cast to float. With a left out, Color(node, 1, 1, 0, 0) tweens to
			// opaque red over one second.
			return Color(node, duration, new Color((float)r, (float)g, (float)b, (float)a));
		}

		public static Tween Color(this Node node, double duration, Color color)
		{
			// The start colour is read through GetColor when the tween begins. Each step writes a
			// whole Color through SetColor, alpha included.
			return DOTween.To(() => node.GetColor(), v => node.SetColor(v), color, (float)duration);
		}
	}

	public static class Tweener_Move
	{
		public static Tween Move(Node node, double duration, double x, double y, double z = 0)
		{
			return node.Move(duration, x, y, z);
		}

		public static Tween MoveBy(Node node, double duration, double x, double y, double z = 0)
		{
			return node.MoveBy(duration, x, y, z);
		}
	}

	public static class Tweener_Scale
	{
		public static Tween Scale(Node node, double duration, double scale)
		{
			return node.Scale(duration, scale);
		}
	}

	public static class Tweener_Rotate
	{
		public static Tween RotateBy(Node node, double duration, double x, double y, double z)
		{
			return node.RotateBy(duration, x, y, z);
		}
	}

	public static class Tweener_Delay
	{
		public static Tween Delay(Node node, double duration = 0)
		{
			// Like the Node verbs, these return a tween that the node keeps only once it is passed
			// to node.Sequence or node.Spawn.
			return node.Delay(duration);
		}

		public static Tween Delay(Node node, double min, double max)
		{
			return node.Delay(min, max);
		}
	}

	public static class Tweener_Misc
	{
		public static Tween Finish(Node node, TweenCallback callback)
		{
			return node.Finish(callback);
		}

		public static Tween Loops(Node node, LoopType type = LoopType.Restart)
		{
			// Returns a marker, which has effect only as a step of node.Sequence.
			return node.Loops(type);
		}
	}

	public static class Tweener_Progress
	{
		public static Tween Progress(Node node, double duration, double progress)
		{
			return node.Progress(duration, progress);
		}
	}

	public static class Tweener_Size
	{
		public static Tween Size(Node node, double duration, double x, double y)
		{
			return node.Size(duration, x, y);
		}
	}

	#endregion
}
