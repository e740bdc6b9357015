/*
 * Makes clones of a prefab node: Create reuses a destroyed clone or instantiates a new one under
 * the pool. Every clone ever made stays in the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Utils
{
	public class Pool : MonoBehaviour
	{
		[Header("Pool references")]
		public Node prefab;

		protected List<Node> elements = new List<Node>();

		#region Create / Clear

		public virtual Node Create()
		{
			Node element = elements.Find(node => !node.states.create);
			if(element == null)
			{
				element = Instantiate(prefab);
				element.transform.SetParent(transform, false);
				elements.Add(element);
			}
			return element.Create();
		}

		/// <summary>
		/// Every clone, shown or not.
		/// </summary>
		public virtual List<Node> GetElements()
		{
			return elements;
		}

		public virtual void Clear()
		{
			foreach(Node element in elements)
			{
				element.Destroy();
			}
		}

		#endregion

		#region Pause / Resume

		public virtual void Pause()
		{
			foreach(Node element in elements)
			{
				if(element.states.create)
				{
					element.Pause();
				}
			}
		}

		public virtual void Resume()
		{
			foreach(Node element in elements)
			{
				if(element.states.create)
				{
					element.Resume();
				}
			}
		}

		#endregion
	}
}
