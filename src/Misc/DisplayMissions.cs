/*
 * Shows the current mission's title, description and progress bar in a panel, and on the finish
 * screen offers a skip once the mission has had more than four attempts. OnCreate sizes the panel,
 * builds the progress child and fills the texts from the mission controller. In the FINISH state
 * it then plays a timed sequence that lifts the finish-screen buttons, grows the panel and brings
 * in the skip button. OnSkip is the handler for that button and goes through the process popup. On
 * success it reverses the lift and the growth, slides the panel away, advances the mission and
 * rebuilds the panel; on failure it only shakes the button.
 */
namespace Telretor.Application.Misc
{
    using DG.Tweening;

    using UnityEngine;

    using Telretor.Application.Entities;
    using Telretor.Entities;

    /// <summary>
    /// Reads everything it needs through this.controller: the mission controller, the controller
    /// state, the finish screen's buttons and the popups.
    /// </summary>
    public class DisplayMissions : Entity
    {
        /// <summary>
        /// Holds the skip button. Only the FINISH branch of OnCreate creates and shows it, and
        /// OnSkip and OnDestroy act on it after that.
        /// </summary>
        [Header("DisplayMissions references")]
        public Buttons buttons;

        public Texts texts;

        /// <summary>
        /// Child progress entity. This panel's OnCreate and OnDestroy call its Create and Destroy,
        /// so it lives exactly as long as the panel.
        /// </summary>
        [Header("DisplayMissions references")]
        public Node progress;

        protected override void OnCreate()
        {
            base.OnCreate();

            // Starts the panel at 0 by 550. The finish sequence later tweens it to 1000 by 650,
            // and OnSkip tweens it back to 1000 by 550, so the second value grows by 100 while the
            // skip button is shown and then returns.
            Node_Size.SetSize(this, 0.0, 550.0);

            // Created on every creation of this panel, so it reads whichever mission is current at
            // that moment, including after a skip.
            this.progress.Create();

            this.texts.description.SetText(this.controller.controllers.mission.GetCurrentMissionDescription());
            // The title receives two ints: the current mission index and the fixed 100.
            this.texts.title.SetData(new int[] { this.controller.controllers.mission.GetCurrentMissionIndex(), 100 });

            // Only FINISH has a case. In any other state the panel shows just the texts and
            // progress, with no animation and no skip button.
            switch (this.controller.state)
            {
                case Controller.State.FINISH:
                    {
                        // The skip offer needs attempts above 4, so 5 or more. At 4 or fewer the
                        // panel keeps its initial size and no skip button is created.
                        if (this.controller.controllers.mission.GetCurrentMission().values.attempts > 4)
                        {
                            // The steps run in order: wait 1 second, lift the finish buttons, grow
                            // the panel over 0.6 seconds, then bring in the skip button. This way
                            // the button appears only once the panel has grown.
                            this.Sequence(
                                Tweener_Delay.Delay(this, 1.0),
                                Tweener_Misc.Finish(this, () =>
                                {
                                    // Each of these ten finish-screen buttons moves by 0
                                    // horizontally and 130 vertically over 0.6 seconds. OnSkip
                                    // later moves the same ten by -130, so the two moves cancel
                                    // out.
                                    this.controller.screens.finish.buttons.restart.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.restart, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.store.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.store, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.more.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.more, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.facebook.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.facebook, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.rate.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.rate, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.video.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.video, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.share.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.share, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.unlock1.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.unlock1, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.unlock2.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.unlock2, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.wheel.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.wheel, 0.6, 0.0, 130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    // share1 is not lifted but scaled to 0 over 0.2 seconds, and
                                    // OnSkip does not restore it.
                                    this.controller.screens.finish.buttons.share1.Spawn(
                                        this.controller.screens.finish.buttons.share1.Sequence(
                                            Tweener_Scale.Scale(this.controller.screens.finish.buttons.share1, 0.2, 0.0).SetEase(Ease.OutElastic, 0f, 0.6f)
                                        )
                                    );
                                }),
                                Tweener_Size.Size(this, 0.6, 1000.0, 650.0).SetEase(Ease.OutElastic, 0f, 0.6f),
                                Tweener_Misc.Finish(this, () => 
                                {
                                    // The skip button is reset to a hidden start before its tween:
                                    // fade 0, scale 0, placed at 0, -160. It therefore starts from
                                    // the same look however it was left.
                                    this.buttons.skip.Create();
                                    Node_Color.SetFade(this.buttons.skip, 0.0);
                                    Node_Scale.SetScale(this.buttons.skip, 0.0);
                                    Node_Position.SetPosition(this.buttons.skip, 0.0, -160.0);
                                    // Interactions are enabled before the intro tween is spawned,
                                    // so the button can be tapped while it is still scaling in.
                                    this.buttons.skip.SetInteractions(true);
                                    // Both sequences passed to Spawn wait the same 0.2 seconds.
                                    // Then scale and fade each run for 0.6 seconds toward 1.
                                    this.buttons.skip.Spawn(
                                        this.buttons.skip.Sequence(
                                            Tweener_Delay.Delay(this.buttons.skip, 0.2),
                                            Tweener_Scale.Scale(this.buttons.skip, 0.6, 1.0).SetEase(Ease.OutElastic, 0f, 0.6f)
                                        ), 
                                        this.buttons.skip.Sequence(
                                            Tweener_Delay.Delay(this.buttons.skip, 0.2),
                                            Tweener_Color.Fade(this.buttons.skip, 0.6, 1.0).SetEase(Ease.OutElastic, 0f, 0.6f)
                                        )
                                    );
                                })
                            );
                        }

                        break;
                    }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Tears down the progress child together with the panel.
            this.progress.Destroy();

            // The skip button is destroyed only when the reference is set.
            if (this.buttons.skip != null)
            {
                this.buttons.skip.Destroy();
            }
        }

        /// <summary>
        /// Opens the process popup of type INCENTIVIZED with an empty string and acts on the bool
        /// the popup hands back.
        /// </summary>
        public virtual void OnSkip()
        {
            this.controller.popups.process.Show(Popups.Process.Type.INCENTIVIZED,
                (bool state) =>
                {
                    // A true result skips the mission; false leaves it in place.
                    if (state == true)
                    {
                        // Interactions are turned off and running tweens stopped first. This keeps
                        // a second tap from starting another skip and keeps the intro tweens from
                        // fighting the shrink.
                        this.buttons.skip.SetInteractions(false);
                        this.buttons.skip.StopTweens();
                        // After 0.5 seconds the button scales to 0 over 0.2 seconds. Only then is
                        // it destroyed and the rest of the exit run.
                        this.buttons.skip.Spawn(
                            this.buttons.skip.Sequence(
                                Tweener_Delay.Delay(this.buttons.skip, 0.5),
                                Tweener_Scale.Scale(this.buttons.skip, 0.2, 0.0).SetEase(Ease.InElastic, 0f, 0.6f),
                                Tweener_Misc.Finish(this.buttons.skip, () =>
                                {
                                    this.buttons.skip.Destroy();

                                    // Undoes the +130 lift from OnCreate on the same ten buttons;
                                    // share1 stays at scale 0.
                                    this.controller.screens.finish.buttons.restart.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.restart, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.store.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.store, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.more.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.more, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.facebook.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.facebook, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.rate.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.rate, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.video.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.video, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.share.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.share, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.unlock1.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.unlock1, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.unlock2.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.unlock2, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    this.controller.screens.finish.buttons.wheel.Sequence(Tweener_Move.MoveBy(this.controller.screens.finish.buttons.wheel, 0.6, 0.0, -130.0).SetEase(Ease.OutElastic, 0f, 0.6f));
                                    // Shrinks the panel back to 1000 by 550, then moves it to 0,
                                    // -550, 0, and rebuilds only after both steps.
                                    this.Sequence(
                                        Tweener_Size.Size(this, 0.6, 1000.0, 550.0).SetEase(Ease.OutElastic, 0f, 0.6f),
                                        Tweener_Move.Move(this, 0.6, 0.0, -550.0, 0.0).SetEase(Ease.OutElastic, 0f, 0.6f),
                                        Tweener_Misc.Finish(this, () =>
                                        {
                                            // The order matters: destroy, skip the mission, then
                                            // create again. That way the texts and progress that
                                            // Create rebuilds read the mission that follows the
                                            // skipped one.
                                            this.Destroy();

                                            this.controller.controllers.mission.SkipMission();

                                            this.Create();
                                            // The rebuilt panel moves to 0, -60, 0 over 0.6
                                            // seconds, starting from the -550 where the previous
                                            // panel ended.
                                            this.Spawn(
                                                this.Sequence(
                                                    Tweener_Move.Move(this, 0.6, 0.0, -60.0, 0.0).SetEase(Ease.OutElastic, 0f, 0.6f)
                                                )
                                            );
                                        })
                                    );
                                })
                            )
                        );
                    }
                    else
                    {
                        // A false result shakes the button sideways by +10, -20, +20 and -10, each
                        // step over 0.1 seconds. The steps add up to 0, so the button ends where
                        // it started, and its interactions stay on.
                        this.buttons.skip.Sequence(
                            Tweener_Move.MoveBy(this.buttons.skip, 0.1, 10.0, 0.0).SetEase(Ease.InSine),
                            Tweener_Move.MoveBy(this.buttons.skip, 0.1, -20.0, 0.0).SetEase(Ease.InSine),
                            Tweener_Move.MoveBy(this.buttons.skip, 0.1, 20.0, 0.0).SetEase(Ease.InSine),
                            Tweener_Move.MoveBy(this.buttons.skip, 0.1, -10.0, 0.0).SetEase(Ease.InSine)
                        );
                    }
                },
                string.Empty
            );
        }

        /// <summary>
        /// Serializable so Unity can store the skip reference as part of this component.
        /// </summary>
        [System.Serializable]
        public struct Buttons
        {
            public Telretor.Entities.Button skip;
        }

        /// <summary>
        /// title takes the int pair set in OnCreate; description takes the mission's description
        /// text.
        /// </summary>
        [System.Serializable]
        public struct Texts
        {
            public Text title;

            public Text description;
        }
    }
}
