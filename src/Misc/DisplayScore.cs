/*
 * Shows the best score with the icon and text tinted 1, 185/255, 0. When the counter flags an
 * update, the whole display pulses and the icon and text flash. All values are read from
 * controller.counter at creation, and the display does not refresh them afterwards.
 */
namespace Telretor.Application.Misc
{
    using DG.Tweening;

    using Telretor.Application.Entities;
    using Telretor.Entities;

    public class DisplayScore : Entity
    {
        [UnityEngine.Header("DisplayScore references")]
        public Node icon;

        public Text text;

        protected override void OnCreate()
        {
            base.OnCreate();

            // Reset to 1, so a recreated display starts its pulse from normal size rather than
            // from wherever the last pulse stopped.
            Node_Scale.SetScale(this, 1.0);

            Node_Color.SetColor(this.icon, 1.0, 185.0 / 255.0, 0.0, 1.0);

            this.text.SetData(new int[] { this.controller.counter.values.score.best });

            Node_Color.SetColor(this.text, 1.0, 185.0 / 255.0, 0.0, 1.0);

            // With update true, the scale goes to 1.1 and back to 1.0 in 0.3 s steps, while the
            // icon and text flash to white and back at the same 0.3 s pace. Each sequence ends
            // with Tweener_Misc.Loops.
            if (this.controller.counter.values.score.update == true)
            {
                this.Sequence(
                    Tweener_Scale.Scale(this, 0.3, 1.1).SetEase(Ease.InOutSine),
                    Tweener_Scale.Scale(this, 0.3, 1.0).SetEase(Ease.InOutSine),
                    Tweener_Misc.Loops(this)
                );

                this.icon.Sequence(
                    Tweener_Color.Color(this.icon, 0.3, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
                    Tweener_Color.Color(this.icon, 0.3, 1.0, 185.0 / 255.0, 0.0).SetEase(Ease.InOutSine),
                    Tweener_Misc.Loops(this.icon)
                );

                this.text.Sequence(
                    Tweener_Color.Color(this.text, 0.3, 1.0, 1.0, 1.0).SetEase(Ease.InOutSine),
                    Tweener_Color.Color(this.text, 0.3, 1.0, 185.0 / 255.0, 0.0).SetEase(Ease.InOutSine),
                    Tweener_Misc.Loops(this.text)
                );
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
