/*
 * Stands in for the scene the engine would load. Load builds the object tree under an inactive
 * root, wires it and then activates it, so every reference is set before the first Awake, as Unity
 * does. Every public reference field still empty gets a new child named after its field path
 * (struct fields joined by dots) with a component of the field's type, or of the subclass listed in
 * types; Controller fields get the one Controller. A node starts shown only when the code uses it
 * but never creates it (the shown list); every other node waits for its Create. Pool prefabs sit
 * inactive under their pool and are filled the same way. Prepare runs before a component's fill,
 * Wire after it: buttons get their handlers, and the settings that must not be zero are set there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using Telretor.Entities;
using Telretor.Utils;
using Telretor.Application.Entities;
using Telretor.Application.Misc;
using Telretor.Application.Popups;
using Telretor.Application.Screens;

namespace Telretor.Application
{
	public static class Scene
	{
		#region Layout

		/// <summary>
		/// Subclasses behind base-typed fields, and for Pool fields the prefab's type.
		/// </summary>
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>
		{
			["Menu.score"] = typeof(DisplayScore), ["Finish.score"] = typeof(DisplayScore),
			["Finish.missions"] = typeof(DisplayMissions), ["DisplayMissions.progress"] = typeof(DisplayMissionsProgress),
			["Finish.buttons.present"] = typeof(PresentButton), ["Finish.buttons.facebook"] = typeof(SocialButton),
			["More.buttons.facebook"] = typeof(SocialButton), ["More.buttons.twitter"] = typeof(SocialButton),
			["More.buttons.instagram"] = typeof(SocialButton), ["More.application"] = typeof(DisplayApplication),
			["Capture.element"] = typeof(DisplayScoreShare), ["Wheel.counter"] = typeof(DisplayWheelCounter),
			["Promotion.element1"] = typeof(DisplayPromotionElement), ["Promotion.element2"] = typeof(DisplayPromotionElement),
			["Promotion.element3"] = typeof(DisplayPromotionElement), ["Promotion.element4"] = typeof(DisplayPromotionElement),
			["Promotion.element5"] = typeof(DisplayPromotionElement), ["Promotion.element6"] = typeof(DisplayPromotionElement),
			["Promotion.element7"] = typeof(DisplayPromotionElement),
			["Elements.decoration1"] = typeof(Decoration), ["Elements.decoration2"] = typeof(Decoration),
			["Elements.decoration3"] = typeof(Decoration), ["Elements.plate"] = typeof(Plate), ["Elements.boost"] = typeof(Boost),
			["Elements.coin"] = typeof(Coin), ["Elements.characterDecoration1"] = typeof(CharacterDecoration1),
			["Elements.characterDecoration2"] = typeof(CharacterDecoration2), ["Elements.characterDecoration3"] = typeof(CharacterDecoration3),
			["Elements.currency"] = typeof(Node), ["Elements.wheelParticle"] = typeof(WheelParticle),
			["Store.separators"] = typeof(DisplayStoreSeparator), ["Store.elements"] = typeof(DisplayStoreElement),
		};

		/// <summary>
		/// Nodes that start shown, by field path or by type and field path.
		/// </summary>
		const string shown = " icon text texts.currency texts.sound texts.music texts.description texts.name texts.count" +
			" buttons.pause buttons.share buttons.share1 buttons.section1 buttons.section2 sectionContent1 sectionContent2" +
			" buttons.twitter buttons.instagram buttons.services buttons.restore buttons.ad buttons.sound buttons.music" +
			" buttons.resume decoration3 application parent control environment cameras generator controllers.mission" +
			" controllers.store controllers.applications controllers.notifications Game.texts.score More.buttons.facebook" +
			" More.decoration2 Wheel.buttons.close Pause.texts.title DisplayMissions.texts.title DisplayWheel.background" +
			" DisplayMissionsProgress.background DisplayMissionsProgress.foreground DisplayPromotionElement.decoration1" +
			" Environment.background SwitchButton.element Trampoline.element CharacterDecoration3.element ";

		static readonly Dictionary<string, string> formats = new Dictionary<string, string>
		{
			["DisplayMissionsProgress.text"] = "{0}/{1}", ["DisplayStoreSeparator.texts.count"] = "{0}/{1}",
			["DisplayWheelCounter.text"] = "{0}:{1}:{2}", ["DisplayPromotionCounter.text"] = "{0}:{1}:{2}",
			["PresentButton.text1"] = "{0}:{1}", ["DisplayMissions.texts.title"] = "MISSION {0}",
		};

		static Controller controller;

		#endregion

		#region Load

		public static Controller Load()
		{
			Physics.gravity = new Vector3(0, -40, 0);
			var root = new GameObject("root");
			root.SetActive(false);
			controller = root.AddComponent<Controller>();
			Prepare(controller);
			Fill(controller, controller, "");
			root.SetActive(true);
			return controller;
		}

		#endregion

		#region Build

		static T Add<T>(Component parent, string name, bool show = true) where T : Component
		{
			return (T)Make(typeof(T), parent, name, show);
		}

		static Component Make(Type type, Component parent, string name, bool show, Type prefab = null)
		{
			var o = new GameObject(name);
			o.transform.SetParent(parent.transform, false);
			o.SetActive(show);
			var c = o.AddComponent(type);
			if (prefab != null)
			{
				((Pool)c).prefab = (Node)Make(prefab, c, prefab.Name, false);
			}
			Prepare(c);
			Fill(c, c, "");
			Wire(c);
			return c;
		}

		static void Fill(object target, Component host, string prefix)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				string path = prefix + f.Name, key = host.GetType().Name + "." + path;
				if (t == typeof(Controller))
				{
					f.SetValue(target, controller);
				}
				else if (typeof(Component).IsAssignableFrom(t) && f.GetValue(target) == null)
				{
					types.TryGetValue(key, out Type s);
					bool pool = t == typeof(Pool);
					bool show = !typeof(Node).IsAssignableFrom(t) || shown.Contains(" " + path + " ") || shown.Contains(" " + key + " ");
					Component c = Make(pool ? t : s ?? t, host, path, show, pool ? s : null);
					if (c is Text text && formats.TryGetValue(key, out string format))
					{
						text.format = format;
					}
					f.SetValue(target, c);
				}
				else if (t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false))
				{
					object value = f.GetValue(target);
					Fill(value, host, path + ".");
					f.SetValue(target, value);
				}
			}
		}

		/// <summary>
		/// Parts that must exist before the fill: the counter first (the menu shows its coins),
		/// the plate's colliders on its own object, the camera inside the rig, the character's
		/// content beside it.
		/// </summary>
		static void Prepare(Component c)
		{
			switch (c)
			{
				case Controller x:
					x.counter = Add<Counter>(x, "counter");
					break;
				case Counter x:
					x.currency = Add<DisplayCurrency>(x, "currency");
					x.texts.currency = ((DisplayCurrency)x.currency).text;
					break;
				case Menu x:
					x.currency = controller.counter.currency;
					break;
				case Cameras x:
					x.parent = Add<Node>(x, "parent");
					x.main = Add<Node>(x.parent, "main");
					x.main.gameObject.AddComponent<Camera>();
					break;
				case Character x:
					x.content = Add<Node>(controller, "content");
					break;
				case Plate x:
					x.tag = "PLATE";
					x.collider1 = x.gameObject.AddComponent<BoxCollider>();
					x.collider2 = x.gameObject.AddComponent<BoxCollider>();
					x.collider2.isTrigger = true;
					break;
			}
		}

		#endregion

		#region Wire

		static void Wire(Component c)
		{
			switch (c)
			{
				case Menu x:
					On(x.buttons.start, x.OnStart);
					On(x.buttons.store, x.OnStore);
					On(x.buttons.more, x.OnMore);
					On(Add<Button>(x, "buttons.rate"), x.OnRate);
					On(Add<SocialButton>(x, "buttons.facebook"), x.OnFacebook);
					On(Add<SocialButton>(x, "buttons.twitter"), x.OnTwitter);
					On(Add<SocialButton>(x, "buttons.instagram"), x.OnInstagram);
					break;
				case Screens.Game x:
					On(x.buttons.pause, x.OnPause);
					break;
				case Finish x:
					On(x.buttons.restart, x.OnRestart);
					On(x.buttons.store, x.OnStore);
					On(x.buttons.more, x.OnMore);
					On(x.buttons.facebook, x.OnFacebook);
					On(x.buttons.rate, x.OnRate);
					On(x.buttons.video, x.OnVideo);
					On(x.buttons.share, x.OnShare);
					On(x.buttons.share1, x.OnSmallShare);
					On(x.buttons.unlock1, x.OnUnlock1);
					On(x.buttons.unlock2, x.OnUnlock2);
					On(x.buttons.wheel, x.OnWheel);
					On(Add<SocialButton>(x, "buttons.twitter"), x.OnTwitter);
					On(Add<SocialButton>(x, "buttons.instagram"), x.OnInstagram);
					x.counterShareButton = 3;
					x.counterVideoButton = 2;
					x.counterApplication = 3;
					break;
				case Store x:
					On(x.buttons.section1, x.OnSection1);
					On(x.buttons.section2, x.OnSection2);
					On(x.buttons.close, x.OnClose);
					On(x.buttons.video, x.OnVideo);
					x.sectionContent1.transform.SetParent(x.section1.transform, false);
					x.sectionContent2.transform.SetParent(x.section2.transform, false);
					break;
				case More x:
					On(x.buttons.close, x.OnClose);
					On(x.buttons.facebook, x.OnFacebook);
					On(x.buttons.twitter, x.OnTwitter);
					On(x.buttons.instagram, x.OnInstagram);
					On(x.buttons.sound, x.OnSound);
					On(x.buttons.music, x.OnMusic);
					On(x.buttons.vibration, x.OnVibration);
					On(x.buttons.services, x.OnServices);
					On(x.buttons.restore, x.OnRestore);
					On(x.buttons.ad, x.OnAd);
					On(Add<Button>(x, "buttons.mediations"), x.OnMediations);
					break;
				case Revive x:
					On(x.buttons.action, x.OnAction);
					On(x.buttons.close, x.OnClose);
					break;
				case Promotion x:
					On(x.buttons.close, x.OnClose);
					for (int i = 1; i < 8; i++)
					{
						((DisplayPromotionElement)typeof(Promotion).GetField("element" + i).GetValue(x)).index = i;
					}
					Add<DisplayPromotionCounter>(x, "counter");
					break;
				case Screens.Wheel x:
					On(x.buttons.action, x.OnAction);
					On(x.buttons.close, x.OnClose);
					x.hours = 6;
					break;
				case Pause x:
					On(x.buttons.resume, x.OnClose);
					On(Add<Button>(x, "buttons.restart"), x.OnRestart);
					On(Add<Button>(x, "buttons.menu"), x.OnMenu);
					On(Add<Button>(x, "buttons.more"), x.OnMore);
					break;
				case CurrencyMission x:
					On(x.buttons.close, x.OnClose);
					break;
				case CurrencyPresent x:
					On(x.buttons.action, x.OnAction);
					On(x.buttons.close, x.OnClose);
					break;
				case UnlockIndex x:
					On(x.buttons.close, x.OnClose);
					break;
				case UnlockRandom x:
					On(x.buttons.close, x.OnClose);
					break;
				case DisplayMissions x:
					On(x.buttons.skip, x.OnSkip);
					break;
				case SocialButton x:
					x.index = "social." + x.transform.parent.name + "." + x.name;
					break;
				case DisplayWheel x:
					// Eight slices: coins on the even ones, a ball or a plate between them; each
					// has coins to fall back to.
					x.elements = new List<DisplayWheelElement>();
					for (int i = 0; i < 8; i++)
					{
						var element = Add<DisplayWheelElement>(x.background, "element" + (i + 1), false);
						element.type = i % 2 == 0 ? DisplayWheel.Type.CURRENCY : i % 4 == 1 ? DisplayWheel.Type.BALL : DisplayWheel.Type.PLATE;
						element.parameter = 50 * (i + 1);
						x.elements.Add(element);
					}
					break;
				case WheelParticle x:
					x.sprites = new List<Sprite> { new Sprite() };
					break;
				case Control x:
					x.scale = 40;
					x.factor = 10;
					x.cameraPositionRange = 5;
					x.cameraPositionFactor = 0.5f;
					x.elementPositionRange = 13;
					break;
				case Character x:
					x.tag = "CHARACTER";
					x.gameObject.AddComponent<Rigidbody>();
					x.gameObject.AddComponent<SphereCollider>().radius = 1.5f;
					x.speedStart = 15;
					x.speedMin = 15;
					x.speedDecreaseFactor = 0.2;
					x.rotationDecreaseFactor = 0.5;
					break;
				case Environment x:
					x.colors = new[] { new Color(0.91f, 0.3f, 0.24f), new Color(0.2f, 0.6f, 0.86f), new Color(0.18f, 0.8f, 0.44f), new Color(0.61f, 0.35f, 0.71f), new Color(0.95f, 0.77f, 0.06f) };
					break;
				case Generator x:
					var plates = Add<Generators.Plate>(x, "plate");
					plates.active = true;
					plates.settings.plate = new Generators.Plate.PlateSettings { active = true, size = new Vector3(6, 0.5f, 1), space = new Vector3(10, 2, 4) };
					plates.settings.decoration = new Generators.Plate.DecorationSettings { active = true, minCount = 1, maxCount = 2, space1 = 12, space2 = 4 };
					x.components = new Generators.Components[] { plates };
					x.distance = 150;
					break;
				// Launch pieces and coins sit on lower plates of a stack while the ball rolls on
				// the first plate's collider, so their triggers reach up over the stack.
				case Trampoline x:
					Trigger(x, "TRAMPOLINE", new Vector3(0, 16, 0), new Vector3(6, 36, 4));
					break;
				case Boost x:
					Trigger(x, "BOOST", new Vector3(0, 16, 0), new Vector3(6, 36, 4));
					break;
				case Coin x:
					Trigger(x, "COIN", new Vector3(0, 4, 0), new Vector3(1, 10, 1));
					break;
			}
		}

		static void On(Button button, UnityAction action)
		{
			button.onClick.AddListener(action);
		}

		static void Trigger(Component c, string tag, Vector3 center, Vector3 size)
		{
			c.tag = tag;
			var box = c.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = center;
			box.size = size;
		}

		#endregion
	}
}
