/*
 * Shows the revive offer. CustomShow creates the screen, plays the revive sound and staggers the
 * score, decorations and buttons in, while decoration2's progress counts down and calls OnClose
 * when it reaches zero. OnAction stops that countdown and asks the process popup for an
 * incentivized result. On success it resets the environment and returns to GAME, and on failure it
 * shakes the button and falls back to OnClose. OnClose hides the screen, then either finishes the
 * run or shows the mission popup, depending on the current mission state.
 */
using DG.Tweening;
using Telretor.Entities;
using Telretor.Utils;
using System;
using UnityEngine;
using Telretor.Application.Popups;
using Telretor.Audio;

namespace Telretor.Application.Screens {
    public class Revive : Screen {
        [Header("Revive references")]
        public Buttons buttons;
        public Texts texts;
        public Node score;
        public Node decoration1;
        public Node decoration2;

        [Header("Revive audio references")]
        public Audio audio;

        public override void OnShow() {
            base.OnShow();
        }

        public override void OnHide() {
            base.OnHide();
            score.Destroy();
            buttons.action.Destroy();
            buttons.close.Destroy();
        }

        public override bool CustomShow() {
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.25f, 0.8f));
            Create();
            OnShow();
            Telretor.Audio.Sound.Play(audio.revive);
            texts.score.Create();
            // Shows the current score from the controller counter; the text starts at y -300 and
            // drops by 200 to y -500.
            texts.score.SetData(controller.counter.values.score.current);
            texts.score.SetFade(1);
            texts.score.SetPosition(0, -300);
            texts.score.Spawn(
                texts.score.Sequence(Tweener_Delay.Delay(texts.score, 0), Tweener_Move.MoveBy(texts.score, 0.6f, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f))
            );
            texts.decoration.Create();
            texts.decoration.SetFade(1f);
            texts.decoration.SetScale(0);
            texts.decoration.Spawn(
                texts.decoration.Sequence(Tweener_Delay.Delay(texts.decoration, 0.7f), Tweener_Scale.Scale(texts.decoration, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
            );
            score.Create();
            score.SetFade(0);
            score.SetPosition(0, -700);
            // The score node rises from y -700 to -600 and fades in after a 0.5 s delay.
            score.Spawn(
                score.Sequence(Tweener_Delay.Delay(score, 0.5f), Tweener_Move.MoveBy(score, 0.6f, 0, 100).SetEase(Ease.OutElastic, 0, 0.6f)),
                score.Sequence(Tweener_Delay.Delay(score, 0.5f), Tweener_Color.Fade(score, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
            );
            buttons.action.Create();
            buttons.action.SetFade(0);
            buttons.action.SetPosition(0, 350);
            buttons.action.SetInteractions(true);
            // The action button waits 1.5 s, then rises from y 350 to 550 and fades in, but it
            // accepts input from the start.
            buttons.action.Spawn(
                buttons.action.Sequence(Tweener_Delay.Delay(buttons.action, 1.5f), Tweener_Move.MoveBy(buttons.action, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
                buttons.action.Sequence(Tweener_Delay.Delay(buttons.action, 1.5f), Tweener_Color.Fade(buttons.action, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
            );
            buttons.close.Create();
            buttons.close.SetFade(0);
            buttons.close.SetPosition(0, 400);
            // Close stays inactive until its 2 s delayed fade-in finishes, so it cannot be tapped
            // while it is invisible.
            buttons.close.SetInteractions(false);
            buttons.close.Spawn(
                buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 2), Tweener_Color.Fade(buttons.close, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f), Tweener_Misc.Finish(buttons.close, () => { buttons.close.SetInteractions(true); }))
            );
            decoration1.Create();
            decoration1.SetFade(0);
            decoration1.SetRotation(0);
            // decoration1 fades to 0.3 while a separate sequence rotates it by 10 each second,
            // looping incrementally so the angle keeps growing.
            decoration1.Spawn(
                decoration1.Sequence(Tweener_Delay.Delay(decoration1, 0.5f), Tweener_Color.Fade(decoration1, 0.6f, 0.3f).SetEase(Ease.OutElastic, 0, 0.6f)),
                decoration1.Sequence(Tweener_Rotate.RotateBy(decoration1, 1, 0, 0, 10), Tweener_Misc.Loops(decoration1, LoopType.Incremental))
            );
            decoration2.Create();
            decoration2.SetFade(0);
            decoration2.SetProgress(1);
            // Countdown: after a 0.6 s fade-in, progress runs from 1 to 0 over 4 s, so OnClose
            // fires about 4.6 s after showing unless StopTweens cancels it first.
            decoration2.Spawn(
                decoration2.Sequence(Tweener_Color.Fade(decoration2, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f), Tweener_Progress.Progress(decoration2, 4, 0), Tweener_Misc.Finish(decoration2, () => { OnClose(); }))
            );
            return true;
        }

        public override bool CustomHide() {

            // Running tweens are stopped before each fade, so neither a show animation nor the
            // countdown's finish can fire during the exit.
            texts.decoration.StopTweens();
            texts.decoration.Sequence(Tweener_Color.Fade(texts.decoration, 0.2f, 0));
            
            decoration1.StopTweens();
            decoration1.Sequence(Tweener_Color.Fade(decoration1, 0.2f, 0));

            decoration2.StopTweens();
            decoration2.Sequence(Tweener_Color.Fade(decoration2, 0.2f, 0));
            
            buttons.close.SetInteractions(false);
            buttons.close.StopTweens();
            // Close leaves at once and action 0.1 s later, each dropping 100 and fading over 0.2 s
            // with input already disabled.
            buttons.close.Spawn(
                buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 0), Tweener_Move.MoveBy(buttons.close, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
                buttons.close.Sequence(Tweener_Delay.Delay(buttons.close, 0), Tweener_Color.Fade(buttons.close, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
            );
            buttons.action.SetInteractions(false);
            buttons.action.StopTweens();
            buttons.action.Spawn(
                buttons.action.Sequence(Tweener_Delay.Delay(buttons.action, 0.1f), Tweener_Move.MoveBy(buttons.action, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
                buttons.action.Sequence(Tweener_Delay.Delay(buttons.action, 0.1f), Tweener_Color.Fade(buttons.action, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
            );
            
            Sound.Stop(audio.revive);
            
            // The 0.3 s wait covers the longest exit tween, a 0.1 s delay plus 0.2 s, before
            // OnHide and Destroy tear the nodes down.
            Sequence(Tweener_Delay.Delay(this, 0.3f), Tweener_Misc.Finish(this, () => {
                OnHide();
                Destroy();
            }));

            return true;
        }

        public virtual void OnAction() {
            
            // Stopping the countdown keeps it from calling OnClose while the popup is open, and
            // disabling both buttons blocks further taps.
            decoration2.StopTweens();
            buttons.action.SetInteractions(false);
            buttons.close.SetInteractions(false);
            controller.popups.process.Show(Process.Type.INCENTIVIZED, (state) => {
                if (state) {
                    // The environment reset and the switch to GAME run only after the hide
                    // sequence completes.
                    Hide(() => {
                        controller.environment.Reset();
                        controller.ChangeState(Controller.State.GAME);
                    });
                }
                else {
                    // Shake: moves of 10, -20, 20 and -10 sum to zero, so the button returns to
                    // where it started before closing.
                    buttons.action.Sequence(Tweener_Move.MoveBy(buttons.action, 0.1f, 10, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(buttons.action, 0.1f, -20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(buttons.action, 0.1f, 20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(buttons.action, 0.1f, -10, 0).SetEase(Ease.InSine), Tweener_Misc.Finish(buttons.action, () => {
                        OnClose();
                     }));
                }
            });
        }

        public virtual void OnClose() {
            Hide(() => {
                // NORMAL ends the run with FINISH and COMPLETE shows the mission currency popup;
                // any other mission state changes nothing after the hide.
                switch (controller.controllers.mission.GetCurrentMission().state) {
                    case Misc.Mission.State.NORMAL: { controller.ChangeState(Controller.State.FINISH); break; }
                    case Misc.Mission.State.COMPLETE: { controller.popups.currency.mission.Show(); break; }
                }
            });
        }

        [Serializable]
        public struct Texts {
            public Text score;
            public Text decoration;
        }

        [Serializable]
        public struct Buttons {
            public Button action;
            public Button close;
        }

        [Serializable]
        public struct Audio {
            public AudioSource revive;
        }
    }
}
