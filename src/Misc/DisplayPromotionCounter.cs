/*
 * Shows a countdown to the end of a promotion and closes the promotion screen once it runs out. On
 * each Update it writes the hours, minutes and seconds left, then checks the deadline.
 */
using UnityEngine;

using Telretor.Application.Entities;
using Telretor.Entities;

namespace Telretor.Application.Misc
{
    public class DisplayPromotionCounter : Entity
    {
        [Header("DisplayPromotionCounter references")]
        public Text text;

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public virtual int GetTime()
        {
            // The deadline is the value saved under promotion.time, or 0 if none is saved, plus
            // Times.Hours(24).
            return Storage.GetInt("promotion.time", 0) + Times.Hours(24);
        }

        protected override void Update()
        {
            base.Update();

            this.text.SetData(new string[] { Times.Decorate(Times.HoursLeft(this.GetTime())), Times.Decorate(Times.MinutesLeft(this.GetTime())), Times.Decorate(Times.SecondsLeft(this.GetTime())) });

            // Checked on every Update, so OnClose is called again on each frame while the deadline
            // stays passed and this entity keeps updating.
            if (this.GetTime() - Times.Now() <= 0)
            {
                this.controller.screens.promotion.OnClose();
            }
        }
    }
}
