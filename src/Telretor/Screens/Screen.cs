/*
 * A full screen of the game, shown and hidden as a View.
 */
using Telretor.Entities;

namespace Telretor.Screens
{
	public class Screen : View
	{
	}
}
