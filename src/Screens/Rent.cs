/*
 * A screen with no behaviour of its own: show and hide only defer to the base, and both custom
 * transitions return false as the base Screen does.
 */
using DG.Tweening;
using Telretor.Entities;
using UnityEngine;
using DG.Tweening.Core;
using Telretor.Application.Popups;
using Telretor.Audio;

namespace Telretor.Application.Screens {
    public partial class Rent : Screen {
        [Header("Rent references")]
        public Buttons buttons;
        public Texts texts;

        public override void OnShow() {
            base.OnShow();
        }

        public override void OnHide() {
            base.OnHide();
        }

        public override bool CustomShow() {
            return false;
        }

        public override bool CustomHide() {
            return false;
        }
    }
}
