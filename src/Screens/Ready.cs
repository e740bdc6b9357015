/*
 * Shows a tutorial overlay over a dimmed environment: CustomShow fades the background to 0.8 and
 * the tutorial in over 0.1 s, and CustomHide fades the tutorial out before tearing the screen
 * down.
 */
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Screens {
    public class Ready : Screen {
        [Header("Game references")]
        public Node tutorial;

        public override void OnShow() {
            base.OnShow();
        }

        public override void OnHide() {
            base.OnHide();
        }

        public override bool CustomShow() {
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.5f, 0.8f));
            tutorial.Create();
            tutorial.SetFade(0);
            tutorial.Sequence(Tweener_Color.Fade(tutorial, 0.1f, 1));
            return false;
        }

        public override bool CustomHide() {
            // OnHide and Destroy wait for the fade-out to finish, so the tutorial stays visible
            // until it is fully transparent.
            tutorial.Sequence(Tweener_Color.Fade(tutorial, 0.1f, 0), Tweener_Misc.Finish(tutorial, () => {
                OnHide();
                Destroy();
            }));
            return true;
        }
    }
}
