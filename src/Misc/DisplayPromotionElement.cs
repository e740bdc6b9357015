/*
 * A button for one step of a promotion ladder, indexed 1 to 7. It shows as NORMAL, CURRENT or
 * COMPLETE depending on how its index compares with the promotion screen's index. ChangeState
 * first clears tweens, texts and decoration through OnStateChanged, records the old state in
 * previous, then calls the handler for the new state. That handler sets color, interactivity and
 * which text is created. Clicking a CURRENT element opens the currency promotion popup or, for
 * index 7, an unlock popup. It then moves the element to COMPLETE, which tells the promotion
 * screen the step is done.
 */
namespace Telretor.Application.Misc
{
    using DG.Tweening;

    using UnityEngine;

    using Telretor.Application;
    using Telretor.Application.Entities;
    using Telretor.Entities;

    /// <summary>
    /// Derives from Button, so clicks arrive through OnPointerClick; it holds a controller
    /// reference in its own field.
    /// </summary>
    public class DisplayPromotionElement : Telretor.Entities.Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("DisplayPromotionElement references")]
        public Telretor.Entities.Text text1;

        public Telretor.Entities.Text text2;

        public Node decoration1;
        public Node decoration2;

        /// <summary>
        /// Position in the ladder. Indices 1 to 6 share colors and click handling, while 7 has its
        /// own color and click action.
        /// </summary>
        [Header("DisplayPromotionElement settings")]
        public int index;

        /// <summary>
        /// previous holds the state from before the last ChangeState. OnComplete reads it to tell a
        /// completion from CURRENT apart from an element that starts out completed.
        /// </summary>
        protected State previous;
        protected State state;

        protected override void OnCreate()
        {
            base.OnCreate();

            // Scale is reset to 1, so an element recreated mid-pulse does not keep a partial
            // scale.
            Node_Scale.SetScale(this, 1.0);

            // The three comparisons are exclusive, so exactly one ChangeState runs per creation.
            if (this.index == this.controller.screens.promotion.GetIndex())
            {
                this.ChangeState(State.CURRENT);
            }

            if (this.index < this.controller.screens.promotion.GetIndex())
            {
                // On a first creation, state still holds its default NONE, so previous becomes
                // NONE and OnComplete does not notify the promotion screen.
                this.ChangeState(State.COMPLETE);
            }

            if (this.index > this.controller.screens.promotion.GetIndex())
            {
                this.ChangeState(State.NORMAL);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            // Any index outside 1 to 7 leaves price at 0.
            int price = 0;
            switch (this.index)
            {
                case 1:
                    {
                        price = 50;

                        break;
                    }

                case 2:
                    {
                        price = 100;

                        break;
                    }

                case 3:
                    {
                        price = 250;

                        break;
                    }

                case 4:
                    {
                        price = 500;

                        break;
                    }

                case 5:
                    {
                        price = 800;

                        break;
                    }

                case 6:
                    {
                        price = 1500;

                        break;
                    }

                case 7:
                    {
                        price = 5000;

                        break;
                    }
            }

            // Clicks do nothing unless the element is CURRENT; the NORMAL and COMPLETE handlers
            // also turn interactions off.
            switch (this.state)
            {
                case State.CURRENT:
                    {
                        switch (this.index)
                        {
                            case 1:
                            case 2:
                            case 3:
                            case 4:
                            case 5:
                            case 6:
                                {
                                    // Indices 1 to 6 open the currency promotion popup with their
                                    // price; for example, index 3 shows 250.
                                    this.controller.popups.currency.promotion.Show(price);

                                    break;
                                }

                            case 7:
                                {
                                    // Index 7 closes the promotion screen first. If the store
                                    // counts any currency items of type NONE, a random unlock
                                    // popup opens for BALL when balls are counted and for PLATE
                                    // otherwise. With no items it falls back to the price popup
                                    // with 5000.
                                    this.controller.screens.promotion.OnClose();

                                    if (this.controller.controllers.store.GetCurrencyItemsCount(Item.Type.NONE, false) > 0)
                                    {
                                        this.controller.popups.unlock.random.Show(this.controller.controllers.store.GetCurrencyItemsCount(Item.Type.BALL, false) > 0 ? Item.Type.BALL : Item.Type.PLATE, null, false);
                                    }
                                    else
                                    {
                                        this.controller.popups.currency.promotion.Show(price);
                                    }

                                    break;
                                }
                        }

                        // Reached after any click on a CURRENT element, right after the popup's
                        // Show call, which takes no result callback here. The step is therefore
                        // marked complete as soon as the popup is opened.
                        this.ChangeState(State.COMPLETE);

                        break;
                    }
            }
        }

        protected virtual void OnNormal()
        {
            // An upcoming step: not clickable, given its base color by index, and shown with
            // text1.
            this.SetInteractions(false);

            switch (this.index)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        // Colors are 0-255 channel values divided by 255. Indices 1 to 6 use 58,
                        // 141, 180 and index 7 uses 184, 32, 255.
                        Node_Color.SetColor(this, 58.0 / 255.0, 141.0 / 255.0, 180.0 / 255.0, 1.0);

                        break;
                    }

                case 7:
                    {
                        Node_Color.SetColor(this, 184.0 / 255.0, 32.0 / 255.0, 1.0, 1.0);

                        break;
                    }
            }

            this.text1.Create();
        }

        protected virtual void OnCurrent()
        {
            // The active step: clickable, given its base color, animated by two sequences handed
            // to Spawn, and shown with text2 instead of text1.
            this.SetInteractions(true);

            switch (this.index)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        Node_Color.SetColor(this, 58.0 / 255.0, 141.0 / 255.0, 180.0 / 255.0, 1.0);

                        // The first sequence waits 0.6 s, pulses the scale to 1.02 and back twice
                        // at 0.1 s per step, then waits 0.6 s. The second flashes white and back
                        // to the base color twice at 0.3 s per flash, then waits 1 s. Both end
                        // with Tweener_Misc.Loops.
                        this.Spawn(
                            this.Sequence(
                                Tweener_Delay.Delay(this, 0.6),
                                Tweener_Scale.Scale(this, 0.1, 1.02).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1, 1.02).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Delay.Delay(this, 0.6),
                                Tweener_Misc.Loops(this)
                            ),
                            this.Sequence(
                                Tweener_Color.Color(this, 0.2, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.1, 58.0 / 255.0, 141.0 / 255.0, 180.0 / 255.0).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.2, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.1, 58.0 / 255.0, 141.0 / 255.0, 180.0 / 255.0).SetEase(Ease.InOutSine),
                                Tweener_Delay.Delay(this, 1.0),
                                Tweener_Misc.Loops(this)
                            )
                        );

                        break;
                    }

                case 7:
                    {
                        Node_Color.SetColor(this, 184.0 / 255.0, 32.0 / 255.0, 1.0, 1.0);

                        // Same pulse and flash as indices 1 to 6, but returning to index 7's base
                        // color.
                        this.Spawn(
                            this.Sequence(
                                Tweener_Delay.Delay(this, 0.6),
                                Tweener_Scale.Scale(this, 0.1, 1.02).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1, 1.02).SetEase(Ease.InOutSine),
                                Tweener_Scale.Scale(this, 0.1, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Delay.Delay(this, 0.6),
                                Tweener_Misc.Loops(this)
                            ),
                            this.Sequence(
                                Tweener_Color.Color(this, 0.2, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.1, 184.0 / 255.0, 32.0 / 255.0, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.2, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Color.Color(this, 0.1, 184.0 / 255.0, 32.0 / 255.0, 1.0).SetEase(Ease.InOutSine),
                                Tweener_Delay.Delay(this, 1.0),
                                Tweener_Misc.Loops(this)
                            )
                        );

                        break;
                    }
            }

            this.text2.Create();
        }

        protected virtual void OnComplete()
        {
            // A finished step: not clickable. Indices 1 to 6 switch to the color 0, 145, 95 over
            // 255, while index 7 keeps whatever color it already had.
            this.SetInteractions(false);

            switch (this.index)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        Node_Color.SetColor(this, 0.0, 145.0 / 255.0, 95.0 / 255.0, 1.0);

                        break;
                    }
            }

            // Only a change from CURRENT notifies the promotion screen, so an element that starts
            // out past the index stays silent on a first creation.
            switch (this.previous)
            {
                case State.CURRENT:
                    {
                        this.controller.screens.promotion.OnComplete();

                        break;
                    }
            }

            this.text1.Create();

            // decoration2 is created for every index, but OnStateChanged destroys it only for 1 to
            // 6, so on index 7 it remains through later state changes.
            this.decoration2.Create();
        }

        /// <summary>
        /// Clears what the last state built before the next handler runs. Tweens stop and both
        /// texts are destroyed, so each handler creates only the text it needs.
        /// </summary>
        protected virtual void OnStateChanged()
        {
            this.StopTweens();

            this.text1.Destroy();
            this.text2.Destroy();

            switch (this.index)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                    {
                        this.decoration2.Destroy();
                        
                        break;
                    }
            }
        }

        protected virtual void ChangeState(State state)
        {
            // OnStateChanged runs before previous and state are updated; previous then takes the
            // old state, which OnComplete relies on.
            this.OnStateChanged();

            this.previous = this.state;

            this.state = state;

            switch (this.state)
            {
                case State.NORMAL:
                    {
                        this.OnNormal();
                        break;
                    }

                case State.COMPLETE:
                    {
                        this.OnComplete();
                        break;
                    }

                case State.CURRENT:
                    {
                        this.OnCurrent();

                        break;
                    }
            }
        }

        /// <summary>
        /// NONE is 0, the default of both state fields before the first ChangeState; ChangeState
        /// has no handler for it.
        /// </summary>
        public enum State : int
        {
            NONE = 0,
            NORMAL = 1,
            COMPLETE = 2,
            CURRENT = 3
        }
    }
}
