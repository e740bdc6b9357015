/*
 * The settings screen fades in a background, moves a decoration, the title and a close button into
 * place, and sets its switches and ad button from the current sound, music, vibration and
 * ad-removal states. OnShow runs only once the background fade ends, and the close button becomes
 * interactive only when its own entrance ends. Toggle handlers change the global audio or
 * vibration state directly. Purchase, restore and services go through the controller's process
 * popup, whose callback acts on success or shakes the pressed button on failure. Hiding fades only
 * the background and then calls OnHide and Destroy.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Screens
{
    public class More : Screen
    {

        [Header("More references")]
        public Buttons buttons;
        public Texts texts;

        [Header("More references")]
        public Node decoration1;
        public Node decoration2;
        public Node decoration3;
        /// <summary>
        /// Sets the screen's timing: the end of its fade-in runs OnShow, and the end of its
        /// fade-out runs OnHide and Destroy.
        /// </summary>
        public Node background;
        public Node application;

        public More() { }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        /// <summary>
        /// Unlike Menu, OnShow is not called up front. It waits for the end of the 0.2 s background
        /// fade.
        /// </summary>
        public override bool CustomShow()
        {
            this.Create();

            background.Create();
            background.SetFade(0);

            background.Sequence
            (
                Tweener_Color.Fade(background, 0.2, 1),
                Tweener_Misc.Finish(background, () =>
               {
                   this.OnShow();
               })
            );

            decoration1.Create();
            // Placed at y 400. Move is given the coordinates 0, 90, while the title and close
            // button below use MoveBy offsets.
            decoration1.SetPosition(0, 400);

            decoration1.Sequence
            (
                Tweener_Move.Move(decoration1, 0.6, 0, 90, 0).SetEase(Ease.OutElastic, 0, 0.6f)
            );

            texts.title.Create();
            // Title and close both start at y 90 and shift by -245, ending at -155. Close keeps
            // its x of 110.
            texts.title.SetPosition(y: 90);

            texts.title.Sequence
            (
                Tweener_Move.MoveBy(texts.title, 0.6, 0, -245).SetEase(Ease.OutElastic, 0, 0.6f)
            );

            buttons.close.Create();
            buttons.close.SetPosition(110, 90);

            buttons.close.Sequence
            (
                Tweener_Move.MoveBy(buttons.close, 0.6, 0, -245).SetEase(Ease.OutElastic, 0, 0.6f),
                Tweener_Misc.Finish(buttons.close, () =>
               {
                   // Close accepts taps only after its 0.6 s entrance, so Hide cannot begin while
                   // the close button is still moving in.
                   buttons.close.SetInteractions(true);
               })
            );

            // Reads the stored states while the screen is being built, so the controls match them
            // as the screen appears.
            this.UpdateButtons();

            return true;
        }

        /// <summary>
        /// Only the background is tweened on hide, and no other node is animated out. OnHide and
        /// Destroy run once the 0.1 s fade ends.
        /// </summary>
        public override bool CustomHide()
        {
            background.Sequence
            (
                Tweener_Color.Fade(background, 0.1, 0),
                Tweener_Misc.Finish(background, () =>
                {
                    this.OnHide();
                    this.Destroy();
                })
            );

            return true;
        }

        /// <summary>
        /// Returns the controller to NONE from the Hide callback. NONE is one of the values for
        /// which Menu.OnShow starts the menu music.
        /// </summary>
        public virtual void OnClose()
        {
            base.Hide
            (
                () =>
                {
                    this.controller.ChangeState(Controller.State.NONE, 0);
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
        /// Toggles the global sound state only. The switch's look is set from Sound.state in
        /// UpdateButtons, which this handler does not call.
        /// </summary>
        public virtual void OnSound()
        {
            Telretor.Audio.Sound.ChangeState();
        }

        public virtual void OnMusic()
        {
            Telretor.Audio.Music.ChangeState();
        }

        /// <summary>
        /// After the toggle, if vibration is now enabled, it plays a feedback pattern on the
        /// controller's sequence: NUDGE at once, then PEAK 0.1 s later. Turning vibration off plays
        /// nothing.
        /// </summary>
        public virtual void OnVibration ()
        {
            Vibration.ChangeState();

            switch (Vibration.state)
            {
                case Vibration.State.ENABLE:
                {
                    this.controller.Sequence
                    (
                        Tweener_Delay.Delay(this.controller, 0),
                        Tweener_Misc.Finish(this.controller, () => { Vibration.Vibrate(Vibration.Style.NUDGE); }),
                        Tweener_Delay.Delay(this.controller, 0.1),
                        Tweener_Misc.Finish(this.controller, () => { Vibration.Vibrate(Vibration.Style.PEAK); })
                    );
                    break;
                }

                case Vibration.State.DISABLE:
                {
                    break;
                }
            }
            
        }

        /// <summary>
        /// Shows the SERVICES popup with an empty string as the last argument. A false result
        /// shakes the services button, and a true result does nothing further here.
        /// </summary>
        public virtual void OnServices()
        {
            this.controller.popups.process.Show(Popups.Process.Type.SERVICES, state =>
            {
                if (state == false)
                {
                    // The shake offsets +10, -20, +20 and -10 add up to 0, so the button returns
                    // to its starting x after 4 × 0.1 = 0.4 s.
                    this.buttons.services.Sequence
                    (
                        Tweener_Move.MoveBy(this.buttons.services, 0.1, 10, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.services, 0.1, -20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.services, 0.1, 20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.services, 0.1, -10, 0).SetEase(Ease.InSine)
                    );
                }

            }, string.Empty);
            
        }

        /// <summary>
        /// Same flow with PURCHASE_RESTORE. The success branch is empty, so only a failure shows
        /// anything on this screen.
        /// </summary>
        public virtual void OnRestore()
        {
            this.controller.popups.process.Show(Popups.Process.Type.PURCHASE_RESTORE, state =>
            {
                if (state == true)
                {
                }
                else
                {
                    this.buttons.restore.Sequence
                    (
                        Tweener_Move.MoveBy(this.buttons.restore, 0.1, 10, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.restore, 0.1, -20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.restore, 0.1, 20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.restore, 0.1, -10, 0).SetEase(Ease.InSine)
                    );
                }

            }, string.Empty);
            
        }

        /// <summary>
        /// Opens the PURCHASE popup with "noads". On success it calls BuyRemoveAd and then UpdateAd
        /// to refresh the button; on failure it plays the same shake as the other buttons.
        /// </summary>
        public virtual void OnAd()
        {
            this.controller.popups.process.Show(Popups.Process.Type.PURCHASE, state =>
            {
                if (state == true)
                {
                    AdsManager.Instance.BuyRemoveAd();
                    this.UpdateAd();
                }
                else
                {
                    this.buttons.ad.Sequence
                    (
                        Tweener_Move.MoveBy(this.buttons.ad, 0.1, 10, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.ad, 0.1, -20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.ad, 0.1, 20, 0).SetEase(Ease.InSine),
                        Tweener_Move.MoveBy(this.buttons.ad, 0.1, -10, 0).SetEase(Ease.InSine)
                    );
                }

            }, "noads");
            
        }

        public virtual void OnMediations()
        {
            AdsManager.Instance.ShowInterstitial(null);
        }

        /// <summary>
        /// Sets the ad button's interactivity and tint from HasRemoveAd. It runs while the screen
        /// is built and again after a successful purchase.
        /// </summary>
        protected virtual void UpdateAd ()
        {
            if (!AdsManager.Instance.HasRemoveAd())
            {
                this.buttons.ad.SetInteractions(true);
                this.buttons.ad.SetColor(1, 0.7254901960784313, 0);
            }
            else
            {
                this.buttons.ad.SetInteractions(false);
                this.buttons.ad.SetColor(0.48627450980392156, 0.48627450980392156, 0.48627450980392156);
            }
        }

        /// <summary>
        /// Copies the global sound state onto its switch, passing false as ChangeState's second
        /// argument. A state other than ENABLE or DISABLE leaves the switch as it is.
        /// </summary>
        protected virtual void UpdateSound()
        {
            switch (Telretor.Audio.Sound.state)
            {
                case Telretor.Audio.Sound.State.ENABLE:
                {
                    this.buttons.sound.ChangeState(SwitchButton.State.ENABLE, false);
                    break;
                }
                    
                case Telretor.Audio.Sound.State.DISABLE:
                {
                    this.buttons.sound.ChangeState(SwitchButton.State.DISABLE, false);
                    break;
                }
            }
            
        }

        protected virtual void UpdateMusic()
        {
            switch (Telretor.Audio.Music.state)
            {
                case Telretor.Audio.Music.State.ENABLE:
                {
                    this.buttons.music.ChangeState(SwitchButton.State.ENABLE, false);
                    break;
                }

                case Telretor.Audio.Music.State.DISABLE:
                {
                    this.buttons.music.ChangeState(SwitchButton.State.DISABLE, false);
                    break;
                }
            }

        }

        protected virtual void UpdateVibration()
        {
            switch (Vibration.state)
            {
                case Vibration.State.ENABLE:
                {
                    this.buttons.vibration.ChangeState(SwitchButton.State.ENABLE, false);
                    break;
                }

                case Vibration.State.DISABLE:
                {
                    this.buttons.vibration.ChangeState(SwitchButton.State.DISABLE, false);
                    break;
                }
            }

        }

        /// <summary>
        /// Refreshes all four controls, then creates or destroys the vibration label and switch
        /// depending on Vibration.Support(). On a device without support, the switch is removed
        /// after UpdateVibration has already set it.
        /// </summary>
        public virtual void UpdateButtons()
        {
            this.UpdateAd();
            this.UpdateSound();
            this.UpdateMusic();
            this.UpdateVibration();

            if (Vibration.Support() == true)
            {
                texts.vibration.Create();
                buttons.vibration.Create();
            }
            else
            {
                texts.vibration.Destroy();
                buttons.vibration.Destroy();
            }
        }

        /// <summary>
        /// Serializable for assignment in the inspector. Sound, music and vibration are
        /// SwitchButtons whose state follows a two-value setting.
        /// </summary>
        [Serializable]
        public struct Buttons
        {
            public Button facebook;
            public Button twitter;
            public Button instagram;
            public Button services;
            public Button restore;
            public Button ad;
            public Button close;
            public SwitchButton sound;
            public SwitchButton music;
            public SwitchButton vibration;
        }

        [Serializable]
        public struct Texts
        {
            public Text title;
            public Text sound;
            public Text music;
            public Text vibration;
        }
    }
}
