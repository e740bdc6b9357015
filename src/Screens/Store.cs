/*
 * Runs a store screen with two tabbed sections of items. OnContent fills sectionContent1 and
 * sectionContent2 from the store controller's item groups using pooled separator and element
 * views. OnUpdateData refreshes those pooled views and, when asked, scrolls a section so its
 * selected item is in view. OnSection1 and OnSection2 switch which section node exists and
 * recolour the tab buttons. CustomShow opens on the first section, CustomHide covers the teardown
 * with a foreground fade, and OnVideo shows a currency popup after a successful incentivized
 * result.
 */
using DG.Tweening;
using Telretor.Application.Misc;
using Telretor.Application.Popups;
using Telretor.Entities;
using Telretor.Utils;
using System;
using UnityEngine;
using DG.Tweening.Core;
using Node = Telretor.Entities.Node;
using Pool = Telretor.Utils.Pool;
using Types = Telretor.Application.Misc.Item.Type;

namespace Telretor.Application.Screens {
    public class Store : Screen {
        [Header("Store references")]
        public Buttons buttons;
        public Texts texts;

        [Header("Store references")]
        public Node decoration1;
        public Node decoration2;
        public Node background;
        public Node foreground;
        public Node section1;
        public Node section2;
        public Node sectionContent1;
        public Node sectionContent2;

        [Header("Store references")]
        public Pool separators;
        public Pool elements;

        protected override void OnCreate() {
            base.OnCreate();
            // Refreshes whatever views the pools hold at creation time, without scrolling.
            OnUpdateData();
        }

        protected override void OnDestroy() {
            base.OnDestroy();
        }

        public override void OnShow() {
            base.OnShow();
        }

        public override void OnHide() {
            base.OnHide();
        }

        /// <summary>
        /// Lays items out per type: the first type goes into sectionContent1 from y 2670 and the
        /// second into sectionContent2 from y 570. From the third category on, each category gets a
        /// 200-unit separator, followed by rows of four items at x -330, -110, 110 and 330, each
        /// row 280 lower.
        /// </summary>
        public virtual void OnContent() {
            int index = 0;
            foreach (Item[][] types in controller.controllers.store.GetTypes()) {
                double x = 0;
                double y = 2670;
                int column = 0;
                int category = 1;
                Node reference = null;
                // index counts types from 1 and is also cast to Item.Type for the separators, so
                // the order of GetTypes decides which type each separator gets.
                index++;
                switch (index) {
                    case 1: { 
                        reference = sectionContent1;
                        y = 2670;
                        break;
                    }
                    case 2: { 
                        reference = sectionContent2;
                        y = 570;
                        break;
                    }
                }
                foreach (Item[] categories in types) {
                    // Categories 1 and 2 start straight with item rows; a third category first
                    // places its separator at y and then moves y down 200.
                    if (category > 2) {
                        DisplayStoreSeparator separator = (DisplayStoreSeparator)separators.Create();
                        separator.SetParent(reference);
                        separator.SetCategory((Item.Category)category);
                        separator.SetType((Item.Type)index);
                        separator.SetPosition(0, y);
                        y -= 200;
                    }
                    x = -330;
                    column = 0;
                    // Six items, for example, fill a row at y and two more at y - 280; column is
                    // then 2, so the check below drops y to y - 560.
                    foreach (Item item in categories) {
                        DisplayStoreElement element = (DisplayStoreElement)elements.Create();
                        element.SetParent(reference);
                        element.SetItem(item);
                        element.SetPosition(x, y);
                        x += 220;
                        column++;
                        if (column % 4 == 0) {
                            column = 0;
                            x = -330;
                            y -= 280;
                        }
                    }
                    // A partly filled row ends the category too, so the next separator or row
                    // starts 280 lower.
                    if (column != 0) {
                        y -= 280;
                    }
                    category++;
                }
            }
        }

        public override bool CustomShow() {
            Create();
            OnSection1();
            background.Create();
            background.SetFade(0);
            // OnShow runs only once the background has faded in over 0.2 s, not when the screen is
            // created.
            background.Sequence(Tweener_Color.Fade(background, 0.2f, 1), Tweener_Misc.Finish(background, () => { OnShow(); }));
            decoration1.Create();
            decoration1.SetPosition(0, 500);
            decoration1.Sequence(Tweener_Move.Move(decoration1, 0.6f, 0, 280, 0).SetEase(Ease.OutElastic, 0, 0.6f));
            decoration2.Create();
            decoration2.SetPosition(0, -230);
            decoration2.Sequence(Tweener_Move.Move(decoration2, 0.6f, 0, 0, 0).SetEase(Ease.OutElastic, 0, 0.6f));
            texts.title.Create();
            texts.title.SetPosition(0, 90);
            // Title and close button both drop by 245, from y 90 to -155, and close becomes
            // interactive only when its move ends.
            texts.title.Sequence(Tweener_Move.MoveBy(texts.title, 0.6f, 0, -245).SetEase(Ease.OutElastic, 0, 0.6f));
            buttons.close.Create();
            buttons.close.SetPosition(110, 90);
            buttons.close.Sequence(Tweener_Move.MoveBy(buttons.close, 0.6f, 0, -245).SetEase(Ease.OutElastic, 0, 0.6f), Tweener_Misc.Finish(buttons.close, () => { buttons.close.SetInteractions(true); }));
            buttons.video.Create();
            buttons.video.SetFade(0);
            // The video button starts at scale 1.2 and y -330, then after 0.6 s drops to -430
            // while fading in.
            buttons.video.SetScale(1.2f);
            buttons.video.SetRotation(0);
            buttons.video.SetPosition(0, -330);
            buttons.video.SetInteractions(true);
            buttons.video.Spawn(
                buttons.video.Sequence(Tweener_Delay.Delay(buttons.video, 0.6f), Tweener_Move.MoveBy(buttons.video, 0.6f, 0, -100).SetEase(Ease.OutElastic, 0, 0.6f)),
                buttons.video.Sequence(Tweener_Delay.Delay(buttons.video, 0.6f), Tweener_Color.Fade(buttons.video, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
            );
            return true;
        }

        public override bool CustomHide() {
            // The foreground fades to opaque over 0.1 s, the screen is hidden and destroyed behind
            // it, and then the foreground fades out over 0.2 s and destroys itself.
            foreground.Create();
            foreground.SetFade(0);
            foreground.Sequence(
                Tweener_Color.Fade(foreground, 0.1f, 1),
                Tweener_Misc.Finish(foreground, () => { OnHide(); Destroy(); }),
                Tweener_Color.Fade(foreground, 0.2f, 0), 
                Tweener_Misc.Finish(foreground, () => { foreground.Destroy(); })
            );
            return true;
        }

        /// <summary>
        /// With action true, each SELECTED item also scrolls its section: a BALL moves
        /// sectionContent1 to 2390 minus the element's y, and a PLATE moves sectionContent2 to 290
        /// minus it, floored at 0. An element at y 1830 gives 560, while one at y 2670 or 2390
        /// leaves the content at 0.
        /// </summary>
        public virtual void OnUpdateData(bool action = false) {
            foreach (DisplayStoreElement element in elements.GetElements()) {
                element.OnUpdateData();
                if (action) {
                    switch (element.GetItem().state) {
                        case Item.State.SELECTED: {
                            switch (element.GetItem().type) {
                                case Item.Type.BALL: {
                                    sectionContent1.StopTweens();
                                    sectionContent1.Sequence(Tweener_Move.Move(sectionContent1, 0.6f, 0, Math.Max(0, -element.GetPositionY() + 2390), 0).SetEase(Ease.OutSine, 0, 0.6f));
                                    break;
                                }
                                case Item.Type.PLATE: {
                                    sectionContent2.StopTweens();
                                    sectionContent2.Sequence(Tweener_Move.Move(sectionContent2, 0.6f, 0, Math.Max(0, -element.GetPositionY() + 290), 0).SetEase(Ease.OutSine, 0, 0.6f));
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            foreach (DisplayStoreSeparator separator in separators.GetElements()) {
                separator.OnUpdateData();
            }
        }

        public virtual void OnSection1() {
            buttons.section1.SetInteractions(false);
            buttons.section2.SetInteractions(true);
            // Channels are 0-255 values divided by 255. The active tab gets the coloured tint, the
            // inactive one an even grey, and the active tab stops taking input so it cannot be
            // reselected.
            buttons.section1.SetColor(227d / 255d, 81d / 255d, 145d / 255d, 1d);
            buttons.section2.SetColor(124d / 255d, 124d / 255d, 124d / 255d, 1d);
            section1.Create();
            // Only one section exists at a time; the other is destroyed, and OnUpdateData(true)
            // then scrolls the visible section.
            section2.Destroy();
            OnUpdateData(true);
        }

        public virtual void OnSection2() {
            buttons.section1.SetInteractions(true);
            buttons.section2.SetInteractions(false);
            buttons.section1.SetColor(124d / 255d, 124d / 255d, 124d / 255d, 1d);
            buttons.section2.SetColor(227d / 255d, 81d / 255d, 145d / 255d, 1d);
            section1.Destroy();
            section2.Create();
            OnUpdateData(true);
        }

        public virtual void OnClose() {
            // Closing returns the controller to NONE once the hide finishes.
            Hide(() => {
                controller.ChangeState(Controller.State.NONE);
            });
        }

        public virtual void OnVideo() {
            controller.popups.process.Show(Process.Type.INCENTIVIZED, (state) => {
                if (state) {
                    // On success the promotion currency popup is shown with 50. On failure the
                    // button shakes by 10, -20, 20 and -10 and ends where it started.
                    controller.popups.currency.promotion.Show(50);
                }
                else {
                    buttons.video.Sequence(Tweener_Move.MoveBy(buttons.video, 0.1f, 10, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(buttons.video, 0.1f, -20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(buttons.video, 0.1f, 20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(buttons.video, 0.1f, -10, 0).SetEase(Ease.InSine));
                }
            });
        }

        [Serializable]
        public struct Texts {
            public Text title;
        }
        
        [Serializable]
        public struct Buttons {
            public Button section1;
            public Button section2;
            public Button close;
            public Button video;
        }
    }
}
