/*
 * Loads a list of other apps, each with an id, name and bundle, from the JSON entry
 * "structure.applications" at start, and hands out one at random through GetApplication.
 */
using Telretor.Application.Entities;

namespace Telretor.Application
{
	public class ControllerApplications : Entity
	{
		[System.Serializable]
		public class Structure
		{
			[System.Serializable]
			public class Application
			{
				public string id;

				public string name;

				public string bundle;
			}

			public Application[] applications;
		}

		// The structure integrated variable
		protected Structure structure;

		#region Start

		protected override void OnStart() {
			base.OnStart();

			structure = Json.Get<Structure>("structure.applications");
		}

        #endregion

        #region Get

		public virtual Structure.Application GetApplication() {
			// OnStart must have run first, since structure is only set there.
			return structure.applications [Math.Random(0, structure.applications.Length - 1)];
		}

        #endregion
    }
}
