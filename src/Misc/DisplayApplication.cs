/*
 * A tile for another app. On creation it asks the applications controller for one entry, shows its
 * name and loads its icon from Resources using bundle as the path. A click passes id and bundle to
 * AdsManager.OpenApplication.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Misc
{
	public class DisplayApplication : Button
	{
		[Header("DisplayApplication references")]
		public Controller controller;

		public Node icon;
		public Text text;

		protected string id;
		protected string name;
		protected string bundle;

		protected override void OnCreate()
		{
			base.OnCreate();

			ControllerApplications.Structure.Application application = controller.controllers.applications.GetApplication();

			id = application.id;
			name = application.name;
			bundle = application.bundle;

			text.SetData(name);

			// The as cast yields null when the loaded asset is missing or isn't a Sprite.
			icon.ChangeSprite(Resources.Load(bundle, typeof(Sprite)) as Sprite);
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected override void OnPointerClick()
        {
			base.OnPointerClick();

			AdsManager.Instance.OpenApplication(id, bundle);
		}

	}
}
