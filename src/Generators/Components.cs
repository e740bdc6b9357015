/*
 * Base class for the generator parts. Reset moves the placement cursor back to the origin, Create
 * is empty here for subclasses to fill, and State decides whether the cursor may place more.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Generators
{
	public class Components : MonoBehaviour
	{
        [Header("Component references")]
        public Controller controller;

        [Header("Component settings")]
        public bool active;
        public Vector3 position;


        public virtual void Reset()
        {
            position.x = 0;
            position.y = 0;
            position.z = 0;
        }
        public virtual void Create()
        {
        }
        public virtual bool State()
        {
            // True while the component is active and the cursor's z, measured against the camera's
            // z offset from the environment parent, is less than generator.distance. For example,
            // cursor 150 with offset 100 gives 50, which is under a distance of 60.
            return (active && (position.z - (controller.cameras.main.transform.position.z - controller.environment.parent.transform.position.z)) < (controller.generator.distance));
        }
        public virtual Vector3 GetPosition()
        {
            return position;
        }
        
    }
}
