/*
 * Acts as a busy overlay and as the gateway to rewarded videos. Show reports a bool for each
 * requested Type through its callback, and only INCENTIVIZED involves an ad. CustomShow fades in
 * the background and starts a looping spinner; CustomHide fades and shrinks them, then after 0.3
 * calls OnHide and Destroy. Hide(pause, action) delays a normal Hide and runs the action from its
 * callback.
 */
using DG.Tweening;
using Telretor.Entities;

namespace Telretor.Application.Popups
{
    public class Process : Popup
    {
        [UnityEngine.Header("Process references")]
        public Node background;

        public Node decoration;

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        /// <summary>
        /// The decoration starts at full alpha and scale 0, grows to 1 over 0.2, and spins by -100
        /// per loop with incremental looping, so it keeps turning while the popup exists.
        /// </summary>
        public override bool CustomShow()
        {
            background.Create(true);

            Node_Color.SetFade(background, 0d);

            background.Sequence
            (
                Tweener_Color.Fade(background, 0.2d, 1d)
            );

            decoration.Create(true);

            Node_Color.SetFade(decoration, 1d);

            Node_Scale.SetScale(decoration, 0d);

            Node_Rotation.SetRotation(decoration, 0d);

            decoration.Spawn
            (
                decoration.Sequence
                (
                    Tweener_Scale.Scale(decoration, 0.2d, 1d).SetEase(DG.Tweening.Ease.InOutSine)
                ),

                decoration.Sequence
                (
                    Tweener_Rotate.RotateBy(decoration, 1d, 0d, 0d, -100d),

                    Tweener_Misc.Loops(decoration, DG.Tweening.LoopType.Incremental)
                )
            );

            return false;
        }

        /// <summary>
        /// Both exit tweens last 0.2, so the 0.3 delay lets them finish before OnHide and Destroy.
        /// </summary>
        public override bool CustomHide()
        {
            background.Sequence
            (
                Tweener_Color.Fade(background, 0.2d, 0d)
            );

            decoration.Sequence
            (
                Tweener_Scale.Scale(decoration, 0.2d, 0d)
            );

            Sequence
            (
                Tweener_Delay.Delay(this, 0.3d),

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
        /// action must be non-null, because every listed branch invokes it and a null delegate
        /// throws at Invoke. PROMOTION, SERVICES, SHARE, PURCHASE and PURCHASE_RESTORE answer false
        /// at once, while NONE matches no case and never invokes the callback.
        /// </summary>
        public virtual void Show(Type type, System.Action<bool> action, string parameter = "")
        {
            switch (type)
            {
                case Type.PROMOTION:

                    action.Invoke(false);
                    
                    break;

                case Type.SERVICES:

                    action.Invoke(false);

                    break;

                case Type.INCENTIVIZED:

                // With no rewarded video ready, the caller gets false at once and no Hide is
                // called; otherwise the result arrives later from ShowRewardedVideo.
                if (AdsManager.Instance.IsReadyRewardedVideo())
                {
                    AdsManager.Instance.ShowRewardedVideo(isSuccess => 
                    {
                        if (isSuccess)
                        {
                            // Hide runs before the callback in both outcomes, so the caller reacts
                            // while this popup is already hiding.
                            Hide();
                            action.Invoke(true);
                        }
                        else if (!isSuccess)
                        {
                            Hide();
                            action.Invoke(false);    
                        }
                    });
                }
                else
                {
                    action.Invoke(false);
                }

                break;

                case Type.SHARE:

                    action.Invoke(false);

                    break;

                case Type.PURCHASE:

                    action.Invoke(false);

                    break;
                    
                case Type.PURCHASE_RESTORE:

                    action.Invoke(false);

                    break;
            }
        }

        /// <summary>
        /// Waits pause on this popup's own sequence, then calls the normal Hide and invokes action
        /// from Hide's callback. A null action would therefore throw only at that later point, not
        /// when this method is called.
        /// </summary>
        public virtual void Hide(double pause, System.Action action)
        {
            Sequence
            (
                Tweener_Delay.Delay(this, pause),

                Tweener_Misc.Finish
                (
                    this, () =>
                    {
                        Hide(() =>
                        {
                            action.Invoke();
                        });
                    }
                )
            );
        }

        public enum Type
        {
            NONE,

            PROMOTION,

            SERVICES,

            INCENTIVIZED,

            SHARE,

            PURCHASE,

            PURCHASE_RESTORE
        }
    }
}
