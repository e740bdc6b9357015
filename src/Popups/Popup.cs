/*
 * Gives every application popup a controller reference and makes both CustomShow and CustomHide
 * return false by default.
 */
namespace Telretor.Application.Popups
{
    public class Popup : Telretor.Popups.Popup
    {
        [UnityEngine.Header("Popup references")]
        public Telretor.Application.Controller controller;
        
        public override bool CustomShow()
        {
            return false;
        }

        public override bool CustomHide()
        {
            return false;
        }
    }
}
