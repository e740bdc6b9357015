/*
 * Fills the mission progress bar and its counter text for the current mission. It animates from
 * the stored start value toward start plus current, or down to 0 when the mission is marked reset.
 * The bar is set to start / complete at once and the text to start and complete, then both animate
 * after a 0.5 second delay over one second.
 */
namespace Telretor.Application.Misc
{
    using DG.Tweening;

    using Telretor.Application.Entities;
    using Telretor.Entities;

    public class DisplayMissionsProgress : Entity
    {
        [UnityEngine.Header("DisplayMissionsProgress references")]
        public Text text;

        public Node background;
        public Node foreground;

        protected override void OnCreate()
        {
            base.OnCreate();

            // Example: start 20, current 30, complete 100 puts the bar at 0.2 now and animates it
            // to 0.5, while the text counts 20 up to 50 out of 100.
            double start = this.controller.controllers.mission.GetCurrentMission().values.start;
            double complete = this.controller.controllers.mission.GetCurrentMission().values.complete;
            Node_Progress.SetProgress(this.foreground, start / complete);

            double to = this.controller.controllers.mission.GetCurrentMission().values.start + this.controller.controllers.mission.GetCurrentMission().values.current;
            // reset picks the path: false animates toward the new total, true drains the bar to 0.
            if (this.controller.controllers.mission.GetCurrentMission().reset == false)
            {
                // Example: to 50, complete 100 gives a bar target of 0.5. This is not capped, so a
                // total above complete asks for a fill above 1.
                this.foreground.Spawn(
                    this.foreground.Sequence(
                        Tweener_Delay.Delay(this.foreground, 0.5),
                        Tweener_Progress.Progress(this.foreground, 1.0, to / complete).SetEase(Ease.InOutSine)
                    ),
                    this.foreground.Sequence(
                        Tweener_Delay.Delay(this.foreground, 0.5),
                        Tweener_Misc.Finish(this.foreground, () =>
                        {
                            // The counter text runs from start to "to" over one second after the
                            // same 0.5 delay, so the number and the bar move together.
                            DOTween.To((float value) =>
                            {
                                // The float is truncated by the int cast, so 49.9 shows as 49
                                // until the tween reaches 50.
                                this.text.SetData(new int[] { (int)value, (int)complete });
                            }, (float)start, (float)to, 1f).SetEase(Ease.InOutSine);
                        })
                    )
                );
            }
            else
            {
                // For a reset mission the bar goes to 0 and the counter counts from start down to
                // 0. Inside the callback, complete is read again from the mission rather than from
                // the local copy.
                this.foreground.Spawn(
                    this.foreground.Sequence(
                        Tweener_Delay.Delay(this.foreground, 0.5),
                        Tweener_Progress.Progress(this.foreground, 1.0, 0.0).SetEase(Ease.InOutSine)
                    ),
                    this.foreground.Sequence(
                        Tweener_Delay.Delay(this.foreground, 0.5),
                        Tweener_Misc.Finish(this.foreground, () =>
                        {
                            DOTween.To((float value) =>
                            {
                                this.text.SetData(new int[] { (int)value, this.controller.controllers.mission.GetCurrentMission().values.complete });
                            }, (float)start, 0f, 1f).SetEase(Ease.InOutSine);
                        })
                    )
                );
            }

            // Runs right after the tweens are queued, so the text shows start out of complete
            // during the 0.5 second delay before counting begins.
            this.text.SetData(new int[] { this.controller.controllers.mission.GetCurrentMission().values.start, this.controller.controllers.mission.GetCurrentMission().values.complete });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
