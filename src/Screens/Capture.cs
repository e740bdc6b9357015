using Telretor.Entities;
using UnityEngine;

namespace Telretor.Application.Screens {
    /// <summary>
    /// The share card: the best score shown while the screen is up.
    /// </summary>
    public class Capture : Screen {
        [Header("Capture references")]
        public Node element;

        public override void OnShow() {
            base.OnShow();
            element.Create();
        }
    }
}
