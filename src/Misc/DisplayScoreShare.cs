/*
 * Shows the best score from controller.counter and rewrites it on every Update, so it follows
 * changes made while it is on screen; the icon is not touched here.
 */
namespace Telretor.Application.Misc
{
    using Telretor.Application.Entities;
    using Telretor.Entities;

    public class DisplayScoreShare : Entity
    {
        [UnityEngine.Header("DisplayScoreShare references")]
        public Node icon;

        public Text text;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void Update()
        {
            base.Update();

            this.text.SetData(new int[] { this.controller.counter.values.score.best });
        }
    }
}
