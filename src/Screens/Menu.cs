/*
 * The main menu screen builds a title, a title shade, a score and three buttons, slides and fades
 * each one in with elastic easing, then plays shorter reverse tweens and tears itself down when
 * hidden. CustomShow creates the screen and calls OnShow before building any entry, so OnShow's
 * music choice starts at the same moment as the entrance. CustomHide turns the buttons off, plays
 * the exit tweens, and after 0.5 s calls OnHide and Destroy. The navigation handlers all pass
 * their controller state change as the callback of base.Hide instead of changing state directly.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Audio;

namespace Telretor.Application.Screens
{
    public partial class Menu : Screen
    {
        /// <summary>
        /// The three navigation buttons. OnHide and CustomHide call methods on each of them, so all
        /// three must be assigned.
        /// </summary>
        [Header("Menu references")]
        public Buttons buttons;
        public Texts texts;

        [Header("Menu references")]
        public Node name;
        public Node nameShade;
        public Node score;
        public Node currency;

        public Menu() { }

        /// <summary>
        /// Runs base.OnShow. Then, only when the controller's p is NONE, GAME or PROMOTION, it
        /// queues a sequence on this screen whose Finish step calls Music.Fade on the environment's
        /// menu clip. Any other value of p leaves the music untouched.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();

            switch (this.controller.p)
            {
                case Controller.State.NONE:
                case Controller.State.GAME:
                case Controller.State.PROMOTION:
                {
                    this.Sequence
                    (
                        Tweener_Misc.Finish(this, () =>
                        {
                            Music.Fade(controller.environment.audio.menu, 1, 0, 1, source => { });
                        })
                    );
                    break;
                }
            }
            
        }

        /// <summary>
        /// Destroys the score and the three buttons but not name or nameShade. CustomHide calls it
        /// only after 0.5 s, which is past the slowest exit tween: start's, which ends at 0.2 + 0.2
        /// = 0.4 s.
        /// </summary>
        public override void OnHide()
        {
            base.OnHide();

            score.Destroy();
            buttons.start.Destroy();
            buttons.store.Destroy();
            buttons.more.Destroy();
        }

        /// <summary>
        /// Tweens the environment background with Fade(…, 0.5, 0.8) and then builds every entry the
        /// same way. Each one is created, set to zero opacity, placed, and given two sequences
        /// through Spawn, one moving and one fading. Both sequences use the same delay, so position
        /// and opacity change together.
        /// </summary>
        public override bool CustomShow()
        {
            this.controller.environment.background.Sequence
            (
                Tweener_Color.Fade(controller.environment.background, 0.5, 0.8)
            );

            this.Create();
            this.OnShow();

            /* name */

            name.Create();
            // Zero opacity at the start means the fade sequence below is the only thing that
            // reveals the title.
            name.SetFade(0.0);
            // Starts at y -340. MoveBy shifts it by -200, so it settles at -540 after a 0.1 s
            // delay plus 0.6 s of tween.
            name.SetPosition(0, -340);

            name.Spawn
            (
                name.Sequence
                (
                    Tweener_Delay.Delay(name, 0.1),
                    Tweener_Move.MoveBy(name, 0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)
                ),
                name.Sequence
                (
                    Tweener_Delay.Delay(name, 0.1),
                    Tweener_Color.Fade(name, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                )
            );

            /* name shade */
            nameShade.Create();
            nameShade.SetFade(0.0);
            // Each value is 10 beyond the title's: it starts at -350 and moves by -210, so it ends
            // at -560, 20 units from the title's -540.
            nameShade.SetPosition(0, -350);

            nameShade.Spawn
            (
                nameShade.Sequence
                (
                    Tweener_Delay.Delay(nameShade, 0.1),
                    Tweener_Move.MoveBy(nameShade, 0.6, 0, -210).SetEase(Ease.OutElastic, 0, 0.6f)
                ),
                nameShade.Sequence
                (
                    Tweener_Delay.Delay(nameShade, 0.1),
                    Tweener_Color.Fade(nameShade, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                )
            );

            /* score */



            score.Create();
            score.SetFade(0.0);
            // No delay, so the score starts moving at once, from y -920 by -200 to -1120.
            score.SetPosition(0, -920);

            score.Spawn
            (
                score.Sequence
                (
                    Tweener_Delay.Delay(score, 0.0),
                    Tweener_Move.MoveBy(score, 0.6, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)
                ),
                score.Sequence
                (
                    Tweener_Delay.Delay(score, 0.0),
                    Tweener_Color.Fade(score, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                )
            );

            /* buttons */

            buttons.start.Create();
            buttons.start.SetFade(0.0);
            // Start moves the opposite way, +200 from -630 to -430. It is clickable straight away,
            // before its entrance has finished.
            buttons.start.SetPosition(0, -630);
            buttons.start.SetInteractions(true);

            buttons.start.Spawn
            (
                buttons.start.Sequence
                (
                    Tweener_Delay.Delay(buttons.start, 0.0),
                    Tweener_Move.MoveBy(buttons.start, 0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                ),
                buttons.start.Sequence
                (
                    Tweener_Delay.Delay(buttons.start, 0.0),
                    Tweener_Color.Fade(buttons.start, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                )
            );

            buttons.store.Create();
            buttons.store.SetFade(0.0);
            // Store and more sit at x -200 and 200 and rise by 200 to y 200. Their 0.3 s and 0.4 s
            // delays make them arrive after start, and more finishes last at 0.4 + 0.6 = 1.0 s.
            buttons.store.SetPosition(-200, 0);
            buttons.store.SetInteractions(true);

            buttons.store.Spawn
            (
                buttons.store.Sequence
                (
                    Tweener_Delay.Delay(buttons.store, 0.3),
                    Tweener_Move.MoveBy(buttons.store, 0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                ),
                buttons.store.Sequence
                (
                    Tweener_Delay.Delay(buttons.store, 0.3),
                    Tweener_Color.Fade(buttons.store, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                )
            );

            buttons.more.Create();
            buttons.more.SetFade(0.0);
            buttons.more.SetPosition(200, 0);
            buttons.more.SetInteractions(true);

            buttons.more.Spawn
            (
                buttons.more.Sequence
                (
                    Tweener_Delay.Delay(buttons.more, 0.4),
                    Tweener_Move.MoveBy(buttons.more, 0.6, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                ),
                buttons.more.Sequence
                (
                    Tweener_Delay.Delay(buttons.more, 0.4),
                    Tweener_Color.Fade(buttons.more, 0.6, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                )
            );

            return true;
        }

        /// <summary>
        /// Every entry first stops its running tweens, so an entrance that has not finished is cut
        /// short before the exit begins. Exits last 0.2 s and move against the entrance: title,
        /// shade and score by +100, buttons by -100, all relative to wherever the entry stopped.
        /// </summary>
        public override bool CustomHide()
        {
            /* name */

            name.StopTweens();

            name.Spawn
            (
                name.Sequence
                (
                    Tweener_Delay.Delay(name, 0.0),
                    Tweener_Move.MoveBy(name, 0.2, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)
                ),
                name.Sequence
                (
                    Tweener_Delay.Delay(name, 0.0),
                    Tweener_Color.Fade(name, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );

            /* name shade */

            nameShade.StopTweens();

            nameShade.Spawn
            (
                nameShade.Sequence
                (
                    Tweener_Delay.Delay(nameShade, 0.0),
                    Tweener_Move.MoveBy(nameShade, 0.2, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)
                ),
                nameShade.Sequence
                (
                    Tweener_Delay.Delay(nameShade, 0.0),
                    Tweener_Color.Fade(nameShade, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );

            /* score */

            score.StopTweens();

            score.Spawn
            (
                score.Sequence
                (
                    Tweener_Delay.Delay(score, 0.1),
                    Tweener_Move.MoveBy(score, 0.2, 0, 100).SetEase(Ease.InElastic, 0, 0.6f),
                    Tweener_Misc.Finish(score, () =>
                    {
                        // The score is destroyed here at 0.1 + 0.2 = 0.3 s, before the screen's
                        // own teardown at 0.5 s.
                        score.Destroy();
                    })
                ),
                score.Sequence
                (
                    Tweener_Delay.Delay(score, 0.1),
                    Tweener_Color.Fade(score, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );

            /* buttons */

            /* start */

            buttons.start.SetInteractions(false);
            // Interaction is turned off before the tweens stop, so a tap during the exit cannot
            // start a second navigation.
            buttons.start.StopTweens();

            // Start leaves 0.2 s after store and more, which leave with no delay.
            buttons.start.Spawn
            (
                buttons.start.Sequence
                (
                    Tweener_Delay.Delay(buttons.start, 0.2),
                    Tweener_Move.MoveBy(buttons.start, 0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                ),
                buttons.start.Sequence
                (
                    Tweener_Delay.Delay(buttons.start, 0.2),
                    Tweener_Color.Fade(buttons.start, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );

            /* store */

            buttons.store.SetInteractions(false);
            buttons.store.StopTweens();

            buttons.store.Spawn
            (
                buttons.store.Sequence
                (
                    Tweener_Delay.Delay(buttons.store, 0.0),
                    Tweener_Move.MoveBy(buttons.store, 0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                ),
                buttons.store.Sequence
                (
                    Tweener_Delay.Delay(buttons.store, 0.0),
                    Tweener_Color.Fade(buttons.store, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );

            /* more */
            buttons.more.SetInteractions(false);
            buttons.more.StopTweens();

            buttons.more.Spawn
            (
                buttons.more.Sequence
                (
                    Tweener_Delay.Delay(buttons.more, 0.0),
                    Tweener_Move.MoveBy(buttons.more, 0.2, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                ),
                buttons.more.Sequence
                (
                    Tweener_Delay.Delay(buttons.more, 0.0),
                    Tweener_Color.Fade(buttons.more, 0.2, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );

            /* sequence */
            this.Sequence
            (
                Tweener_Delay.Delay(this, 0.5),
                Tweener_Misc.Finish(this, () =>
                {
                    // Runs at 0.5 s, after every exit tween above has ended.
                    this.OnHide();
                    this.Destroy();
                })
            );

            return true;
        }

        /// <summary>
        /// Hides the menu and switches the controller to READY inside the Hide callback, passing 0
        /// as the second argument.
        /// </summary>
        public virtual void OnStart()
        {
            base.Hide
            (
                () =>
                {
                    this.controller.ChangeState(Controller.State.READY, 0);
                }
            );
        }

        public virtual void OnRate()
        {
            AdsManager.Instance.Rate();
        }

        /// <summary>
        /// Same pattern as OnStart, with the change to STORE deferred into the Hide callback.
        /// </summary>
        public virtual void OnStore()
        {
            base.Hide
            (
                () =>
                {
                    this.controller.ChangeState(Controller.State.STORE, 0);
                }
            );
        }

        /// <summary>
        /// Defers the change to MORE into the Hide callback, like the other navigation handlers.
        /// </summary>
        public virtual void OnMore()
        {
            base.Hide
            (
                () =>
                {
                    this.controller.ChangeState(Controller.State.MORE, 0);
                }
            );
        }

        public virtual void OnFacebook()
        {
            AdsManager.Instance.OpenFacebook();
        }

        public virtual void OnTwitter()
        {
            AdsManager.Instance.OpenFacebook();
        }

        public virtual void OnInstagram()
        {
            AdsManager.Instance.OpenFacebook();
        }

        /// <summary>
        /// Serializable, so the three button references can be assigned in the Unity inspector.
        /// </summary>
        [Serializable]
        public struct Buttons
        {
            public Button start;
            public Button store;
            public Button more;
        }
    }
}
