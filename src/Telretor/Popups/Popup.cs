/*
 * A popup over the screens, shown and hidden as a View.
 */
using Telretor.Entities;

namespace Telretor.Popups
{
	public class Popup : View
	{
	}
}
