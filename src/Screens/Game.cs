using System;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Screens {
    /// <summary>
    /// The screen of a run: the score, the pause button and the combo label that shows while a
    /// trampoline combo runs.
    /// </summary>
    public class Game : Screen {
        [Header("Game references")]
        public Buttons buttons;
        public Texts texts;
        public Node time;

        public override void OnHide() {
            base.OnHide();
            time.Destroy();
        }

        public virtual void UpdateData() {
            texts.score.SetData(controller.counter.values.score.current);
        }

        public virtual void OnTimeStart() {
            time.Create();
        }

        public virtual void OnTimeFinish() {
            time.Destroy();
        }

        public virtual void OnPause() {
            controller.Pause();
        }

        [Serializable]
        public struct Buttons {
            public Button pause;
        }

        [Serializable]
        public struct Texts {
            public Text score;
        }
    }
}
