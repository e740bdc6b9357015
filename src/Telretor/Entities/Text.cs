/*
 * A node that shows a line of text: set as it is, or as values put into its format.
 */
using System;
using UnityEngine;

namespace Telretor.Entities
{
	public class Text : Node
	{
		[Header("Text settings")]
		public string format = "{0}";
		public string text;

		#region Set

		public virtual void SetText(string text)
		{
			this.text = text;
		}

		public virtual void SetData(params object[] values)
		{
			SetText(string.Format(format, values));
		}

		public virtual void SetData(int[] values)
		{
			SetData(Array.ConvertAll<int, object>(values, value => value));
		}

		#endregion
	}
}
