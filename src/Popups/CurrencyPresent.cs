/*
 * Shows a reward popup that credits 50 currency and then, depending on the chosen Type, either
 * offers a button for a rewarded video or closes itself. Show stores the Type and hands off to the
 * base popup. CustomShow builds the entrance animations, the coin burst and the credit, then
 * branches on the Type to add buttons or queue a timed Hide. CustomHide stops the running tweens,
 * plays the exit animations and, after a 0.5 delay, calls OnHide and Destroy. OnAction asks the
 * Process popup for a rewarded video and, on success, tears this popup down and shows it again as
 * SECOND, which credits a second 50.
 */
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Popups
{
    /// <summary>
    /// The two buttons exist only between a FIRST show and the next OnHide, which destroys them.
    /// </summary>
    public class CurrencyPresent : Popup
    {
        [UnityEngine.Header("CurrencyPresent references")]
        public Buttons buttons;

        public Texts texts;

        public Node currency;

        public Node background;

        public Node decoration1;

        public Node decoration2;

        [UnityEngine.Header("CurrencyPresent audio references")]
        public Audio audio;

        /// <summary>
        /// Set by Show and read only by the switch in CustomShow. NONE, the default, matches no
        /// case there, so such a show has no buttons and never hides on its own.
        /// </summary>
        protected Type type;

        /// <summary>
        /// Stores type before calling base.Show, so the switch in CustomShow reads the value passed
        /// here rather than the one from an earlier show.
        /// </summary>
        public virtual void Show(Type type)
        {
            this.type = type;

            base.Show(null);
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        /// <summary>
        /// Destroys both buttons on every hide, including the OnAction path, so each CustomShow
        /// starts without them and only the FIRST branch brings them back.
        /// </summary>
        public override void OnHide()
        {
            base.OnHide();

            buttons.action.Destroy(true);

            buttons.close.Destroy(true);
        }

        /// <summary>
        /// The popup and background are created and OnShow runs before any tween is queued. The
        /// background starts pure white at full alpha and, after a 0.05 delay, tweens toward 0.12
        /// grey, still at alpha 1.
        /// </summary>
        public override bool CustomShow()
        {
            Create(true);

            OnShow();

            background.Create(true);

            Node_Color.SetColor(background, 1d, 1d, 1d, 1d);

            background.Sequence
            (
                Tweener_Delay.Delay(background, 0.05d),

                Tweener_Color.Color(background, 0.3d, 0.12d, 0.12d, 0.12d, 1d)
            );

            // The displayed amount and the amount credited in the coin-burst callback below are
            // separate literals, both 50. Change them together, or the label and the credited
            // value will differ.
            texts.currency.SetData(50);

            currency.Create(true);

            Node_Color.SetFade(currency, 0d);

            Node_Scale.SetScale(currency, 0d);

            // The currency icon starts invisible at scale 0, and two sequences with the same 0.5
            // delay scale it up and fade it in. The first sequence's Finish sits before its scale
            // tween, so the burst, credit and sound fire at the 0.5 mark, as the icon starts to
            // grow.
            currency.Spawn
            (
                currency.Sequence
                (
                    Tweener_Delay.Delay(currency, 0.5d),

                    Tweener_Misc.Finish
                    (
                        currency, () =>
                        {
                            // Creates 100 coin elements from the controller's currency factory and
                            // parents each to the background. Each coin is placed at a random
                            // point with x in -400..400 and y in -600..600.
                            for (int i = 0; i < 100; i++)
                            {
                                var element = controller.elements.currency.Create();

                                Node_Misc.SetParent(element, background);

                                Node_Color.SetFade(element, 1d);

                                Node_Scale.SetScale(element, 0d);

                                Node_Rotation.SetRotation(element, 0d, 0d, 0d);

                                Node_Position.SetPosition(element, Math.Random(-400d, 400d), Math.Random(-600d, 600d), 0d);

                                // Each coin pops from scale 0 to 1 with an elastic ease, waits,
                                // then spawns two sequences. One fades it to 0 and its Finish
                                // destroys the coin; the other moves it down by a random 200 to
                                // 400. For example, a coin at y 100 that draws -300 ends near y
                                // -200.
                                element.Sequence
                                (
                                    Tweener_Delay.Delay(element, 0d, 0.1d),

                                    Tweener_Scale.Scale(element, 0.6d, 1d).SetEase(DG.Tweening.Ease.OutElastic, 3f, 0f),

                                    Tweener_Delay.Delay(element, 0d, 0.2d),

                                    Tweener_Misc.Finish
                                    (
                                        element, () =>
                                        {
                                            element.Spawn
                                            (
                                                element.Sequence
                                                (
                                                    Tweener_Color.Fade(element, 0.2d, 0d).SetEase(DG.Tweening.Ease.InSine),

                                                    Tweener_Misc.Finish
                                                    (
                                                        element, () =>
                                                        {
                                                            element.Destroy(true);
                                                        }
                                                    )
                                                ),

                                                element.Sequence
                                                (
                                                    Tweener_Move.MoveBy(element, 0.2d, 0d, Math.Random(-400d, -200d)).SetEase(DG.Tweening.Ease.InSine)
                                                )
                                            );
                                        }
                                    )
                                );
                            }

                            // Credits and saves once per CustomShow. A popup shown as FIRST and
                            // then again as SECOND through OnAction therefore credits 50 twice,
                            // 100 in total.
                            controller.counter.OnCurrency(50);

                            controller.counter.Save();

                            Telretor.Audio.Sound.Play(audio.action);
                        }
                    ),

                    Tweener_Scale.Scale(currency, 0.6d, 1d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                ),

                currency.Sequence
                (
                    Tweener_Delay.Delay(currency, 0.5d),

                    Tweener_Color.Fade(currency, 0.6d, 1d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );

            // decoration1 fades only to 0.4, not full alpha. Its rotation sequence loops
            // incrementally, each 10 turn continuing from the last end angle, so it never
            // completes on its own; CustomHide stops it before fading.
            decoration1.Create(true);

            Node_Color.SetFade(decoration1, 0d);

            Node_Scale.SetScale(decoration1, 0d);

            Node_Rotation.SetRotation(decoration1, 0d);

            decoration1.Spawn
            (
                decoration1.Sequence
                (
                    Tweener_Delay.Delay(decoration1, 0.3d),

                    Tweener_Color.Fade(decoration1, 0.6d, 0.4d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                ),

                decoration1.Sequence
                (
                    Tweener_Delay.Delay(decoration1, 0.3d),

                    Tweener_Scale.Scale(decoration1, 0.6d, 1d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                ),

                decoration1.Sequence
                (
                    Tweener_Rotate.RotateBy(decoration1, 1d, 0d, 0d, 10d),

                    Tweener_Misc.Loops(decoration1, DG.Tweening.LoopType.Incremental)
                )
            );

            // decoration2 scales and fades in after a 0.2 delay, ahead of decoration1 at 0.3 and
            // the currency icon at 0.5.
            decoration2.Create(true);

            Node_Color.SetFade(decoration2, 0d);

            Node_Scale.SetScale(decoration2, 0d);

            decoration2.Spawn
            (
                decoration2.Sequence
                (
                    Tweener_Delay.Delay(decoration2, 0.2d),

                    Tweener_Scale.Scale(decoration2, 0.6d, 1d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                ),

                decoration2.Sequence
                (
                    Tweener_Delay.Delay(decoration2, 0.2d),

                    Tweener_Color.Fade(decoration2, 0.6d, 1d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );

            switch (type)
            {
                // FIRST adds the video button and a close button.
                case Type.FIRST:

                    // The action button starts invisible at y 250 but accepts taps at once. After
                    // 1.5 it moves up by 200, to y 450, while fading in.
                    buttons.action.Create(true);

                    Node_Color.SetFade(buttons.action, 0d);

                    Node_Scale.SetScale(buttons.action, 1d);

                    Node_Position.SetPosition(buttons.action, 0d, 250d);

                    buttons.action.SetInteractions(true);

                    buttons.action.Spawn
                    (
                        buttons.action.Sequence
                        (
                            Tweener_Delay.Delay(buttons.action, 1.5d),

                            Tweener_Move.MoveBy(buttons.action, 0.6d, 0d, 200d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        ),

                        buttons.action.Sequence
                        (
                            Tweener_Delay.Delay(buttons.action, 1.5d),

                            Tweener_Color.Fade(buttons.action, 0.6d, 1d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        )
                    );

                    // The close button appears later, after a 2 delay, and stays non-interactive
                    // until its fade-in Finish, so it cannot be tapped while still invisible.
                    buttons.close.Create(true);

                    Node_Color.SetFade(buttons.close, 0d);

                    Node_Scale.SetScale(buttons.close, 1d);

                    Node_Position.SetPosition(buttons.close, 0d, 300d);

                    buttons.close.SetInteractions(false);

                    buttons.close.Spawn
                    (
                        buttons.close.Sequence
                        (
                            Tweener_Delay.Delay(buttons.close, 2d),

                            Tweener_Color.Fade(buttons.close, 0.6d, 1d).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f),

                            Tweener_Misc.Finish
                            (
                                buttons.close, () =>
                                {
                                    buttons.close.SetInteractions(true);
                                }
                            )
                        )
                    );

                    break;

                // SECOND shows no buttons and queues its own Hide after a 2 delay. OnAction uses
                // this branch after a successful video.
                case Type.SECOND:

                    Sequence
                    (
                        Tweener_Delay.Delay(this, 2d),

                        Tweener_Misc.Finish
                        (
                            this, () =>
                            {
                                Hide();
                            }
                        )
                    );

                    break;
            }

            return true;
        }

        /// <summary>
        /// Stops the tweens of decoration1, decoration2, the currency icon and both buttons before
        /// queuing their exit tweens. The background is not stopped; its 0.3 delay plus 0.2 fade
        /// ends at 0.5, the same mark at which the final Finish runs.
        /// </summary>
        public override bool CustomHide()
        {
            background.Sequence
            (
                Tweener_Delay.Delay(background, 0.3d),

                Tweener_Color.Fade(background, 0.2d, 0d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
            );

            decoration1.StopTweens();

            decoration1.Sequence
            (
                Tweener_Color.Fade(decoration1, 0.2d, 0d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
            );

            decoration2.StopTweens();

            decoration2.Spawn
            (
                decoration2.Sequence
                (
                    Tweener_Delay.Delay(decoration2, 0.2d),

                    Tweener_Color.Fade(decoration2, 0.2d, 0d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),

                decoration2.Sequence
                (
                    Tweener_Delay.Delay(decoration2, 0.2d),

                    Tweener_Scale.Scale(decoration2, 0.2d, 0d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );

            currency.StopTweens();

            currency.Spawn
            (
                currency.Sequence
                (
                    Tweener_Delay.Delay(currency, 0.2d),

                    Tweener_Color.Fade(currency, 0.2d, 0d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),

                currency.Sequence
                (
                    Tweener_Delay.Delay(currency, 0.2d),

                    Tweener_Scale.Scale(currency, 0.2d, 0d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );

            // Interactions are turned off before the exit so neither button reacts to a tap while
            // leaving. Both slide down 100 and fade, with the action button starting 0.1 after the
            // close button.
            buttons.close.SetInteractions(false);

            buttons.close.StopTweens();

            buttons.close.Spawn
            (
                buttons.close.Sequence
                (
                    Tweener_Delay.Delay(buttons.close, 0d),

                    Tweener_Move.MoveBy(buttons.close, 0.2d, 0d, -100d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),

                buttons.close.Sequence
                (
                    Tweener_Delay.Delay(buttons.close, 0d),

                    Tweener_Color.Fade(buttons.close, 0.2d, 0d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );

            buttons.action.SetInteractions(false);

            buttons.action.StopTweens();

            buttons.action.Spawn
            (
                buttons.action.Sequence
                (
                    Tweener_Delay.Delay(buttons.action, 0.1d),

                    Tweener_Move.MoveBy(buttons.action, 0.2d, 0d, -100d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),

                buttons.action.Sequence
                (
                    Tweener_Delay.Delay(buttons.action, 0.1d),

                    Tweener_Color.Fade(buttons.action, 0.2d, 0d).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );

            // After the 0.5 exit window, OnHide runs first and destroys the buttons, then Destroy
            // removes the popup itself.
            Sequence
            (
                Tweener_Delay.Delay(this, 0.5d),

                Tweener_Misc.Finish
                (
                    this, () =>
                    {
                        OnHide();

                        Destroy(true);
                    }
                )
            );

            return true;
        }

        /// <summary>
        /// Requests an incentivized run from the Process popup. On true, the popup is destroyed,
        /// OnHide removes the buttons, and Show(SECOND) rebuilds it, crediting another 50 and
        /// closing after 2. On false nothing changes and the FIRST buttons stay up.
        /// </summary>
        public virtual void OnAction()
        {
            controller.popups.process.Show(Process.Type.INCENTIVIZED, state =>
            {
                if (state == true)
                {
                    Destroy(true);

                    OnHide();

                    Show(Type.SECOND);
                }
            });
        }

        /// <summary>
        /// Hides with an empty callback, so closing triggers no further action here.
        /// </summary>
        public virtual void OnClose()
        {
            Hide(() =>
            {
            });
        }

        /// <summary>
        /// Holds the source played when the currency is credited.
        /// </summary>
        [System.Serializable]
        public struct Audio
        {
            public UnityEngine.AudioSource action;
        }

        /// <summary>
        /// Holds the two buttons that only the FIRST branch of CustomShow builds.
        /// </summary>
        [System.Serializable]
        public struct Buttons
        {
            public Telretor.Entities.Button action;

            public Telretor.Entities.Button close;
        }

        /// <summary>
        /// Holds the label that displays the credited amount.
        /// </summary>
        [System.Serializable]
        public struct Texts
        {
            public Telretor.Entities.Text currency;
        }

        /// <summary>
        /// Selects the CustomShow branch: FIRST adds buttons, SECOND adds a timed hide, and NONE
        /// adds neither.
        /// </summary>
        public enum Type
        {
            NONE,

            FIRST,

            SECOND
        }
    }
}
