using System;

namespace Telretor.Application.Screens
{
    public partial class Menu
    {
        /// <summary>
        /// The menu's texts; nothing reads one yet.
        /// </summary>
        [Serializable]
        public struct Texts
        {
        }
    }
}
