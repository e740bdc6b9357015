using System;

namespace Telretor.Application.Screens {
    public partial class Rent {
        /// <summary>
        /// The rent screen's buttons and texts; nothing reads one yet.
        /// </summary>
        [Serializable]
        public struct Buttons {
        }

        [Serializable]
        public struct Texts {
        }
    }
}
