/*
 * Shows a reward popup that credits a caller-given amount of currency with a coin burst, then
 * closes itself. Show stores the amount. CustomShow darkens the background, pops in the currency
 * icon and two decorations, credits and saves the amount with a sound at the 0.5 mark, and queues
 * a Hide after a 2 delay. CustomHide stops the running tweens, plays the exit animations and after
 * 0.5 calls OnHide and Destroy. Unlike CurrencyPresent it has no buttons and no Type, so every
 * show ends in the same timed hide.
 */
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Popups
{
    public class CurrencyPromotion : Popup
    {
        [UnityEngine.Header("CurrencyPromotion references")]
        public Telretor.Entities.Text text;

        public Node currency;

        public Node background;

        public Node decoration1;

        public Node decoration2;

        [UnityEngine.Header("CurrencyPromotion audio references")]
        public Audio audio;

        /// <summary>
        /// Set by Show and used for both the label and the credit. Nothing here checks its range: 0
        /// still plays the burst and saves a zero credit, and a negative value is passed on
        /// unchanged.
        /// </summary>
        protected int value;

        /// <summary>
        /// Stores the amount before base.Show, so CustomShow displays and credits the value from
        /// this call rather than a previous one.
        /// </summary>
        public virtual void Show(int value)
        {
            this.value = value;

            base.Show(null);
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        /// <summary>
        /// OnShow runs before any tween is queued. The background is created white at full alpha
        /// and, after 0.05, tweens toward 0.12 grey.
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

            // The label and the later credit both read the same value field, so the shown and
            // credited amounts come from one place.
            text.SetData(value);

            currency.Create(true);

            Node_Color.SetFade(currency, 0d);

            Node_Scale.SetScale(currency, 0d);

            // Both icon sequences wait 0.5. The Finish callback sits before the scale tween, so
            // the credit, save, sound and coin burst happen as the icon starts to grow.
            currency.Spawn
            (
                currency.Sequence
                (
                    Tweener_Delay.Delay(currency, 0.5d),

                    Tweener_Misc.Finish
                    (
                        currency, () =>
                        {
                            // Creates 100 coins from the controller's currency factory, parented
                            // to the background and placed at random x in -400..400 and y in
                            // -600..600. Each pops in elastically, then fades out and drops by a
                            // random 200 to 400, and the fade's Finish destroys it.
                            for (int i = 0; i < 100; i++)
                            {
                                var element = controller.elements.currency.Create();

                                Node_Misc.SetParent(element, background);

                                Node_Color.SetFade(element, 1d);

                                Node_Scale.SetScale(element, 0d);

                                Node_Rotation.SetRotation(element, 0d, 0d, 0d);

                                Node_Position.SetPosition(element, Math.Random(-400d, 400d), Math.Random(-600d, 600d), 0d);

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

                            // The credit and the save happen together in this one callback, once
                            // per CustomShow.
                            controller.counter.OnCurrency(value);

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

            decoration1.Create(true);

            Node_Color.SetFade(decoration1, 0d);

            Node_Scale.SetScale(decoration1, 0d);

            Node_Rotation.SetRotation(decoration1, 0d);

            // decoration1 fades only to 0.4 and spins by 10 per loop with incremental looping, so
            // its rotation keeps going until CustomHide stops it.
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

            decoration2.Create(true);

            Node_Color.SetFade(decoration2, 0d);

            Node_Scale.SetScale(decoration2, 0d);

            // decoration2 comes in after 0.2, before decoration1 at 0.3 and the icon at 0.5.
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

            // Queues the popup's own Hide after a 2 delay; nothing in this class waits for user
            // input before closing.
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

            return true;
        }

        /// <summary>
        /// Stops the tweens of decoration1, decoration2 and the currency icon before queuing their
        /// exits, so the looping decoration1 rotation does not keep running. The background's 0.3
        /// delay plus its 0.2 fade ends at 0.5, matching the final Finish.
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

            // Once the 0.5 exit has elapsed, OnHide runs before Destroy.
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
        /// Holds the source played when the amount is credited.
        /// </summary>
        [System.Serializable]
        public struct Audio
        {
            public UnityEngine.AudioSource action;
        }
    }


}
