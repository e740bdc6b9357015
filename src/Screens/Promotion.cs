/*
 * Counts consecutive daily visits for a promotion screen. OnShow checks how long ago
 * promotion.time was stored, extends or restarts the streak kept under promotion.index, copies it
 * into the index field that GetIndex returns, and creates the seven element nodes that OnHide
 * destroys. CustomShow creates the screen and calls OnShow itself before sliding the panel in.
 * CustomHide calls OnHide before animating out, and OnClose changes controller state once hiding
 * ends.
 */
using DG.Tweening;
using Telretor.Audio;
using Telretor.Entities;
using Telretor.Utils;
using System;
using UnityEngine;

namespace Telretor.Application.Screens {
    public partial class Promotion : Screen {
        [Header("Promotion references")]
        public Buttons buttons;
        public Texts texts;
        public Node background;
        public Node element1;
        public Node element2;
        public Node element3;
        public Node element4;
        public Node element5;
        public Node element6;
        public Node element7;

        /// <summary>
        /// Streak day from 1 to 7. When OnShow runs within 24 hours of the stored time, it is left
        /// unchanged, which is 0 on a new instance.
        /// </summary>
        protected int index = 0;

        protected override void OnCreate() {
            base.OnCreate();
        }

        protected override void OnDestroy() {
            base.OnDestroy();
        }

        public override void OnShow() {
            base.OnShow();
            // Within 24 hours nothing is counted or stored, so repeat visits on the same day keep
            // the streak as it is.
            if (Times.HoursElapsedSince("promotion.time", 24)) {
                // A gap of 48 hours or more restarts the streak at day 1, and a gap between 24 and
                // 48 hours adds one, so a stored day 3 becomes day 4. The timestamp is refreshed
                // either way.
                if (Times.HoursElapsedSince("promotion.time", 48)) {
                    Storage.SetInt("promotion.time", Times.Now());
                    index = 1;
                }
                else {
                    Storage.SetInt("promotion.time", Times.Now());
                    index = Storage.GetInt("promotion.index", 0) + 1;
                }

                // After day 7 the count wraps to day 1, stored as such, so the next consecutive
                // visit shows day 2. Days 1 to 7 are stored as they are.
                if (index >= 8) {
                    index = 1;
                    Storage.SetInt("promotion.index", 1);
                    Storage.Save();
                }
                else {
                    Storage.SetInt("promotion.index", index);
                    Storage.Save();
                }
            }

            element1.Create();
            element2.Create();
            element3.Create();
            element4.Create();
            element5.Create();
            element6.Create();
            element7.Create();
        }

        public override void OnHide() {
            base.OnHide();
            element1.Destroy();
            element2.Destroy();
            element3.Destroy();
            element4.Destroy();
            element5.Destroy();
            element6.Destroy();
            element7.Destroy();
        }

        public override bool CustomShow() {
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.5f, 1f));
            Create();
            OnShow();
            background.Create();
            background.SetFade(1);
            // The panel starts one controller width to the right and settles at x 0 over 1 s.
            background.SetPosition(controller.GetWidth(), 0);
            background.Sequence(Tweener_Move.Move(background, 1, 0, 0, 0).SetEase(Ease.OutElastic, 0, 0.6f));
            return true;
        }

        public override bool CustomHide() {
            // The elements go first, and the screen itself is destroyed only when the background's
            // 1 s move down by the controller height finishes.
            OnHide();
            background.Spawn(
                background.Sequence(Tweener_Color.Fade(background, 0.5f, 0f)),
                background.Sequence(
                    Tweener_Move.Move(background, 1, 0, controller.GetHeight(), 0).SetEase(Ease.OutElastic, 0, 0.6f),
                    Tweener_Misc.Finish(background, () => { Destroy(); })
                )
            );
            // Disabling close before its 0.2 s exit stops a second press during the animation.
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            buttons.close.Spawn(
                buttons.close.Sequence(Tweener_Move.MoveBy(buttons.close, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
                buttons.close.Sequence(Tweener_Color.Fade(buttons.close, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
            );
            return true;
        }

        /// <summary>
        /// After a 3 s hold the background moves to y 100. The close button starts hidden at y 100
        /// and, 0.25 s after the background starts moving, rises 200 to y 300 while fading in.
        /// </summary>
        public virtual void OnComplete() {
            background.Sequence(
                Tweener_Delay.Delay(background, 3),
                Tweener_Move.Move(background, 1, 0, 100, 0).SetEase(Ease.OutElastic, 0, 0.6f)
            );
            buttons.close.Create();
            buttons.close.SetFade(0);
            buttons.close.SetPosition(0, 100);
            buttons.close.SetInteractions(true);
            buttons.close.Spawn(
                buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 3.25f), Tweener_Move.MoveBy(buttons.close, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
                buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 3.25f), Tweener_Color.Fade(buttons.close, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
            );
        }

        public virtual void OnClose() {
            Hide(() => {
                // NONE leads to MENU, GAME and REVIVE lead to FINISH, and any other value of
                // controller.p leads to NONE.
                switch (controller.p) {
                    case Controller.State.NONE: { controller.ChangeState(Controller.State.MENU); break; }
                    case Controller.State.GAME: { controller.ChangeState(Controller.State.FINISH); break; }
                    case Controller.State.REVIVE: { controller.ChangeState(Controller.State.FINISH); break; }
                    default: { controller.ChangeState(Controller.State.NONE); break; }
                }
            });
        }

        public virtual int GetIndex() {
            return index;
        }

        /// <summary>
        /// The same 24-hour test OnShow uses to count a new day, but nothing is stored here.
        /// </summary>
        public virtual bool State() {
            return Times.HoursElapsedSince("promotion.time", 24);
        }

        [Serializable]
        public struct Buttons {
            public Button close;
        }
    }
}
