/*
 * Base for the application's screens, adding the Controller reference they use; both custom
 * transitions return false unless a subclass overrides them.
 */
using DG.Tweening;
using Telretor.Application.Misc;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Screens {
    public class Screen : Telretor.Screens.Screen {
        [Header("Screen references")]
        public Controller controller;

        public override bool CustomShow() {
            return false;
        }

        public override bool CustomHide() {
            return false;
        }
    }
}
