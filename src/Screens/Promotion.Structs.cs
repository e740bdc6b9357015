using System;

namespace Telretor.Application.Screens {
    public partial class Promotion {
        /// <summary>
        /// The ladder's texts; nothing reads one yet.
        /// </summary>
        [Serializable]
        public struct Texts {
        }
    }
}
