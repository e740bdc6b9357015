using System;
using Telretor.Entities;
using Telretor.Application.Misc;
using UnityEngine;

namespace Telretor.Application.Screens {
    /// <summary>
    /// The prize wheel over the finish screen. One spin per period: the next spin time is kept in
    /// "wheel.time", the counter shows the time left and calls OnReset once it has passed. Prizes
    /// are free: coins through the promotion popup, a ball or plate through the random unlock.
    /// </summary>
    public class Wheel : Screen {
        [Header("Wheel references")]
        public Buttons buttons;
        public DisplayWheel wheel;
        public Node counter;

        [Header("Wheel settings")]
        public int hours;

        public override void OnShow() {
            base.OnShow();
            wheel.Create();
            buttons.action.Destroy();
            counter.Create();
        }

        public override void OnHide() {
            base.OnHide();
            wheel.Destroy();
        }

        public virtual void OnReset() {
            counter.Destroy();
            buttons.action.Create();
        }

        public virtual void OnAction() {
            buttons.action.Destroy();
            Storage.SetInt("wheel.time", Times.Now() + Times.Hours(hours));
            Storage.Save();
            counter.Create();
            wheel.OnAction(OnPrize);
        }

        protected virtual void OnPrize(DisplayWheel.Type type, int parameter) {
            switch (type) {
                case DisplayWheel.Type.CURRENCY: { controller.popups.currency.promotion.Show(parameter); break; }
                case DisplayWheel.Type.BALL: { controller.popups.unlock.random.Show(Item.Type.BALL, null, false); break; }
                case DisplayWheel.Type.PLATE: { controller.popups.unlock.random.Show(Item.Type.PLATE, null, false); break; }
            }
        }

        public virtual void OnClose() {
            Hide(() => {
                controller.ChangeState(Controller.State.FINISH);
            });
        }

        [Serializable]
        public struct Buttons {
            public Button action;
            public Button close;
        }
    }
}
