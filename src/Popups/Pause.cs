/*
 * Pauses the game view: showing it fades the game music and removes the game screen's pause
 * button, and hiding fades the music back and restores the button. OnClose resumes play after the
 * hide. OnRestart and OnMenu cover the screen with the foreground overlay, tear down the current
 * run behind it and fade the overlay away, while OnMore switches state directly.
 */
namespace Telretor.Application.Popups
{
    public class Pause : Popup
    {
        [UnityEngine.Header("Pause references")]
        public Buttons buttons;

        public Texts texts;

        public override void OnShow()
        {
            base.OnShow();

            // OnHide passes 0 and 1 where this call passes 1 and 0, so the two music fades mirror
            // each other.
            Audio.Music.Fade(controller.environment.audio.game, 1d, 1d, 0d, source =>
            {
            });
        }

        public override void OnHide()
        {
            base.OnHide();

            Audio.Music.Fade(controller.environment.audio.game, 1d, 0d, 1d, source =>
            {
            });
        }

        /// <summary>
        /// Reparents the popup under the game screen, then shrinks the pause button to 0 over 0.1
        /// and destroys it; CustomHide recreates the button.
        /// </summary>
        public override bool CustomShow()
        {
            Node_Misc.SetParent(this, controller.screens.game);

            controller.screens.game.buttons.pause.Sequence
            (
                Tweener_Scale.Scale(controller.screens.game.buttons.pause, 0.1d, 0d),

                Tweener_Misc.Finish
                (
                    controller.screens.game.buttons.pause, () =>
                    {
                        controller.screens.game.buttons.pause.Destroy(true);
                    }
                )
            );
            
            return false;
        }

        /// <summary>
        /// Recreates the pause button at scale 0 and grows it back to 1 over 0.1.
        /// </summary>
        public override bool CustomHide()
        {
            controller.screens.game.buttons.pause.Create(true);

            Node_Scale.SetScale(controller.screens.game.buttons.pause, 0d);

            controller.screens.game.buttons.pause.Sequence(Tweener_Scale.Scale(controller.screens.game.buttons.pause, 0.1d, 1d));

            return false;
        }

        /// <summary>
        /// Resume is deferred to the Hide callback, so play restarts only after the popup has
        /// finished hiding.
        /// </summary>
        public virtual void OnClose()
        {
            Hide(() =>
            {
                controller.Resume();
            });
        }

        /// <summary>
        /// Stops any earlier foreground tween and fades the overlay in. At full cover it hides the
        /// popup, destroys the character, resumes and calls counter.OnTimeFinish. It then sets
        /// state to FINISH directly before calling ChangeState(GAME), and finally fades the overlay
        /// out and destroys it.
        /// </summary>
        public virtual void OnRestart()
        {
            controller.environment.foreground.Create(true);

            controller.environment.foreground.StopTweens();

            controller.environment.foreground.Sequence
            (
                Tweener_Color.Fade(controller.environment.foreground, 0.2d, 1d),

                Tweener_Misc.Finish
                (
                    controller.environment.foreground, () =>
                    {
                        Hide(() =>
                        {
                        });

                        controller.character.Destroy(true);

                        controller.Resume();

                        controller.counter.OnTimeFinish();

                        controller.state = Controller.State.FINISH;

                        controller.ChangeState(Controller.State.GAME);
                    }
                ),

                Tweener_Color.Fade(controller.environment.foreground, 0.2d, 0d),

                Tweener_Misc.Finish
                (
                    controller.environment.foreground, () =>
                    {
                        controller.environment.foreground.Destroy(true);
                    }
                )
            );
        }

        /// <summary>
        /// Runs the same covered teardown as OnRestart but changes to MENU only in the game
        /// screen's Hide callback. The overlay fade-out follows the Finish directly rather than
        /// waiting for that callback.
        /// </summary>
        public virtual void OnMenu()
        {
            controller.environment.foreground.Create(true);

            controller.environment.foreground.StopTweens();

            controller.environment.foreground.Sequence
            (
                Tweener_Color.Fade(controller.environment.foreground, 0.2d, 1d),

                Tweener_Misc.Finish
                (
                    controller.environment.foreground, () =>
                    {
                        Hide(() =>
                        {
                        });

                        controller.character.Destroy(true);

                        controller.Resume();

                        controller.counter.OnTimeFinish();

                        controller.screens.game.Hide(() =>
                        {
                            controller.ChangeState(Controller.State.MENU);
                        });
                    }
                ),

                Tweener_Color.Fade(controller.environment.foreground, 0.2d, 0d),

                Tweener_Misc.Finish
                (
                    controller.environment.foreground, () =>
                    {
                        controller.environment.foreground.Destroy(true);
                    }
                )
            );
        }

        /// <summary>
        /// Changes state without hiding this popup or resuming.
        /// </summary>
        public virtual void OnMore()
        {
            controller.ChangeState(Controller.State.MORE);
        }

        [System.Serializable]
        public struct Buttons
        {
            public Telretor.Entities.Button resume;
        }

        [System.Serializable]
        public struct Texts
        {
            public Telretor.Entities.Text title;
        }
    }
}
