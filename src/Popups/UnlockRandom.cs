/*
 * Opens a popup for a randomly chosen store item of a given type: Show(Item.Type, Action, bool)
 * asks the store for a random index, marks that item SELECTED, optionally deducts its price from
 * the currency counter and saves, then shows the popup and plays a sound. CustomShow animates in
 * either the ball or plate artwork and its title, plus a darkening background, a spinning
 * decoration and a delayed close button. Clicking close calls Hide with the stored callback;
 * CustomHide reverses the tweens and after 0.5 s runs OnHide, which refreshes the finish screen in
 * the FINISH state, and destroys the popup.
 */
using System;
using DG.Tweening;
using Telretor.Application.Misc;
using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Popups
{
    /// <summary>
    /// Script that is responsible for logic of the popup class of unlock random.
    /// </summary>
    public class UnlockRandom : Popup
    {
        /// <summary>
        /// Only the close button; it is built in CustomShow, disabled in CustomHide and destroyed
        /// in OnHide.
        /// </summary>
        [Header("UnlockRandom references")]
        public Buttons buttons;
        
        [Serializable]
        public struct Buttons
        {
            public Button close;
        }
        
        /// <summary>
        /// title1 belongs to balls and title2 to plates; only the matching one is animated in.
        /// </summary>
        public Texts texts;
        
        [Serializable]
        public struct Texts
        {
            public Text title1;
            public Text title2;
        }
        
        [Header("UnlockRandom references")]
        public Node background;
        /// <summary>
        /// Decoration only reaches 0.4 opacity and spins until CustomHide stops it.
        /// </summary>
        public Node decoration;
        public Node element1;
        /// <summary>
        /// element1 shows a ball, element2 a plate; CustomShow creates one of them by type, but
        /// CustomHide tweens both out.
        /// </summary>
        public Node element2;
        
        [Header("UnlockRandom audio references")]
        public Audio audio;
        
        [Serializable]
        public struct Audio
        {
            /// <summary>
            /// Played once at the end of Show, after the item has been selected and any price
            /// deducted.
            /// </summary>
            public AudioSource action;
        }
        
        // Variables
        protected Item.Type type;
        /// <summary>
        /// Index is not supplied by the caller but drawn from the store in Show, then used by
        /// CustomShow for the texture path.
        /// </summary>
        protected int index;

        #region BASE

        /// <summary>
        /// Scaffolding method that is called before this popup is showed.
        /// </summary>
        public override void OnShow()
        {
            // Only forwards to the base; CustomShow calls it right after Create().
            base.OnShow();
        }

        /// <summary>
        /// Scaffolding method that is called after this popup is hiden.
        /// </summary>
        public override void OnHide()
        {
            // Called from CustomHide's finish callback, so the close button is destroyed only
            // after its fade-out and just before the popup itself is destroyed.
            base.OnHide();

            // Destroy
            buttons.close.Destroy();
            
            // On hide
            switch (controller.state)
            {
                // Only the FINISH state refreshes the finish screen data on close.
                case Controller.State.FINISH:
                    controller.screens.finish.OnUpdateData();
                    break;
            }
        }
        
        #endregion

        #region UI

        /// <summary>
        /// Method that is called when item is unlocked.
        /// </summary>
        public virtual void Show(Item.Type type, Action action, bool currency = true)
        {
            // Create
            this.hideAction = action;
            // The store supplies a random index for the type, with false passed as its second
            // argument; the same index drives selection, price and texture, so it must be valid
            // for GetItemByIndex.
            this.index = controller.controllers.store.GetRandomIndex(type, false);
            this.type = type;

            // The drawn item is switched to SELECTED before any currency change or animation.
            controller.controllers.store.GetItemByIndex(type, index).ChangeState(controller, Item.State.SELECTED, false);
            
            // With currency true, the default, the item's price is charged; passing false grants
            // it free.
            if (currency)
            {
                // The price is negated to deduct it, e.g. a price of 250 calls OnCurrency(-250);
                // the item is fetched from the store again for this.
                controller.counter.OnCurrency(-controller.controllers.store.GetItemByIndex(type, index).price);
                // Saves the counter right after the deduction so the new balance is stored before
                // the popup animates.
                controller.counter.Save();
            }

            // Show
            Show();

            // Play sound
            Telretor.Audio.Sound.Play(audio.action);
        }

        /// <summary>
        /// Tweener that is called when popup is shown.
        /// </summary>
        public override bool CustomShow()
        {
            // Create
            Create();
            
            // On show
            OnShow();
            
            // Element 1 (ball)
            switch (type)
            {
                case Item.Type.BALL:
                
                    // Create
                    element1.Create();
                    // Texture path is the folder plus the random index, e.g. index 5 gives
                    // "Balls/5".
                    element1.SetTexture("Balls/" + index);
                    element1.SetFade(0);
                    // From scale and fade 0, both tweens wait 0.2 s and last 0.6 s, reaching scale
                    // 300 and full opacity at 0.8 s.
                    element1.SetScale(0);
                    
                    // Animate
                    element1.Spawn(
                        element1.Sequence(
                            element1.Delay(0.2f), element1.Scale(0.6f, 300).SetEase(Ease.OutElastic, 0, 0.6f)
                        ), 
                        element1.Sequence(
                            element1.Delay(0.2f), element1.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );
                
                    // Title 1
                    texts.title1.Create();
                    texts.title1.SetFade(0);
                    // Title starts at (0, -300) and moves down by 200 as it fades in over 0.6 s.
                    texts.title1.SetPosition(0, -300);
                
                    // Animate
                    texts.title1.Spawn(
                        texts.title1.Sequence(
                            texts.title1.MoveBy(0.6f, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                        texts.title1.Sequence(
                            texts.title1.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );

                    // Types other than BALL and PLATE build neither element nor title; the rest of
                    // the popup still appears.
                    break;
                
                // Element 2 (plate)
                case Item.Type.PLATE:
                
                    // Create
                    element2.Create();
                    // Same path rule, e.g. index 2 gives "Plates/2".
                    element2.SetTexture("Plates/" + index);
                    element2.SetFade(0);
                    element2.SetScale(0);
                    element2.SetRotation(-45, -60);
                    // Tint taken from the environment with a random argument, so the plate's color
                    // may change between openings.
                    element2.SetColor(controller.environment.GetColor(Math.Random()));
                    
                    // Animate
                    element2.Spawn(
                        element2.Sequence(
                            element2.Delay(0.2f), element2.Scale(0.6f, 300).SetEase(Ease.OutElastic, 0, 0.6f)
                        ), 
                        element2.Sequence(
                            element2.Delay(0.2f), element2.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                        element2.Sequence(
                            element2.Sequence(
                                element2.Rotate(3, -45, 60), 
                                element2.Rotate(3, -45, -60),
                                element2.Loops()
                            )
                        )
                    );
                
                    // Title
                    texts.title2.Create();
                    texts.title2.SetFade(0);
                    texts.title2.SetPosition(0, -300);
                
                    // Animate
                    texts.title2.Spawn(
                        texts.title2.Sequence(
                            texts.title2.MoveBy(0.6f, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f)
                        ),
                        texts.title2.Sequence(
                            texts.title2.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                        )
                    );

                    // The plate also swings between (-45, 60) and (-45, -60), 3 s each way, in an
                    // endless loop that CustomHide stops.
                    break;
            }
            
            // Background
            background.Create();
            // Opaque white at first; after 0.05 s it tweens over 0.3 s to dark gray 0.12, done at
            // 0.35 s.
            background.SetColor(1, 1, 1, 1);
            background.Sequence(
                background.Delay(0.05f), 
                background.Color(0.3f, 0.12f, 0.12f, 0.12f, 1)
            );

            // Decoration
            decoration.Create();
            decoration.SetFade(0);
            decoration.SetScale(0);
            // After a 0.3 s delay it fades to 0.4 and scales to 1, while rotating by (0, 0, 10)
            // each second with incremental loops, so the angle keeps growing.
            decoration.SetRotation(0);
            
            // Animate
            decoration.Spawn(
                decoration.Sequence(
                    decoration.Delay(0.3f), decoration.Fade(0.6f, 0.4f).SetEase(Ease.OutElastic, 0, 0.6f)
                ), 
                decoration.Sequence(
                    decoration.Delay(0.3f), decoration.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                ),
                decoration.Sequence(
                    decoration.RotateBy(1, 0, 0, 10), 
                    decoration.Loops(LoopType.Incremental)
                )
            );
            
            // Close 
            buttons.close.Create();
            buttons.close.SetFade(0);
            buttons.close.SetScale(1);
            buttons.close.SetPosition(0, 300);
            // Clickable immediately but invisible until its 1 s delay ends; fully visible at 1.6 s
            // around y 500.
            buttons.close.SetInteractions(true);
            
            buttons.close.Spawn(
                buttons.close.Sequence(
                    buttons.close.Delay(1), buttons.close.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f)
                ),
                buttons.close.Sequence(
                    buttons.close.Delay(1), buttons.close.MoveBy(0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)
                )
            );
            
            return true;
        }
        
        /// <summary>
        /// Method that is called when popup is hidden.
        /// </summary>
        public override bool CustomHide()
        {
            // Background
            background.Sequence(
                background.Delay(0.3f), background.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
            );
            
            // Decoration
            decoration.StopTweens();
            // Stopping tweens first removes the endless spin before the 0.2 s fade-out.
            decoration.Sequence(decoration.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f));
            
            // Title 1
            texts.title1.StopTweens();
            // Both titles are tweened out regardless of type, each rising 100 and fading over 0.2
            // s.
            texts.title1.Spawn(
                texts.title1.Sequence(
                    texts.title1.MoveBy(0.2f, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)
                ),
                texts.title1.Sequence(
                    texts.title1.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );
            
            // Title 2
            texts.title2.StopTweens();
            texts.title2.Spawn(
                texts.title2.Sequence(
                    texts.title2.MoveBy(0.2f, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)
                ),
                texts.title2.Sequence(
                    texts.title2.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );

            // Element 1
            element1.StopTweens();
            // Both elements wait 0.2 s, then fade and scale to 0 over 0.2 s, finishing at 0.4 s.
            element1.Spawn(
                element1.Sequence(
                    element1.Delay(0.2f), element1.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                ), 
                element1.Sequence(
                    element1.Delay(0.2f), element1.Scale(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );
            
            // Element 2
            element2.StopTweens();
            element2.Spawn(
                element2.Sequence(
                    element2.Delay(0.2f), element2.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                ), 
                element2.Sequence(
                    element2.Delay(0.2f), element2.Scale(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );
            
            // Close 
            buttons.close.SetInteractions(false);
            // Interactions were turned off just above so the button stops reacting during its 0.2
            // s exit.
            buttons.close.StopTweens();
            buttons.close.Spawn(
                buttons.close.Sequence(
                    buttons.close.Delay(0), buttons.close.MoveBy(0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)
                ),
                buttons.close.Sequence(
                    buttons.close.Delay(0), buttons.close.Fade(0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f)
                )
            );
            
            // Finish
            this.Sequence(this.Delay(0.5f), this.Finish(() =>
            {
                // On hide
                OnHide();
                    
                // Destroy
                Destroy();
            }));
            
            // The queued finish callback fires after 0.5 s, matching the background's 0.3 s delay
            // plus 0.2 s fade, and runs OnHide before Destroy().
            return true;
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Event that is called when close button is clicked.
        /// </summary>
        public virtual void OnClose()
        {
            // Hide
            Hide(hideAction);
        }
        
        #endregion
    }
}
