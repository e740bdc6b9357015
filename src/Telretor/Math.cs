/*
 * The maths the game uses: random draws (ints inclusive, reals as float), clamps and the usual
 * functions.
 */
namespace Telretor
{
	public static class Math
	{
		static readonly System.Random generator = new System.Random();

		#region Random

		/// <summary>
		/// max is inclusive through the +1: Random(0, 2) gives 0, 1 or 2.
		/// </summary>
		public static int Random(int min, int max)
		{
			return generator.Next(min, max + 1);
		}

		public static float Random(double min, double max)
		{
			// max is exclusive, since NextDouble stays below 1. Random(1.0, 3.0) with a draw of
			// 0.5 gives 2.
			return (float)(min + generator.NextDouble() * (max - min));
		}

		public static double Random()
		{
			return generator.NextDouble();
		}

		public static bool Probably(double percent)
		{
			// Probably(25) is true when the draw in [0, 1) falls below 0.25, about one time in
			// four.
			return Random() * 100 < percent;
		}

		#endregion

		#region Functions

		public static float Range(float value, float min, float max)
		{
			// When min exceeds max, min wins: Range(5, 10, 0) gives 10.
			return value < min ? min : value > max ? max : value;
		}

		public static float Abs(float value)
		{
			return System.Math.Abs(value);
		}

		public static int Min(int a, int b)
		{
			return System.Math.Min(a, b);
		}

		public static int Max(int a, int b)
		{
			return System.Math.Max(a, b);
		}

		public static double Max(double a, double b)
		{
			return System.Math.Max(a, b);
		}

		public static double Pow(double value, double power)
		{
			return System.Math.Pow(value, power);
		}

		/// <summary>
		/// t is clamped to [0, 1], as Unity does.
		/// </summary>
		public static double Lerp(double a, double b, double t)
		{
			// Lerp(10, 20, 1.5) gives 20, and a t of -1 gives 10.
			return a + (b - a) * System.Math.Clamp(t, 0, 1);
		}

		public static double Rad2Deg(double radians)
		{
			return radians * 180 / System.Math.PI;
		}

		public static double Atan2(double y, double x)
		{
			return System.Math.Atan2(y, x);
		}

		public static double Cos(double value)
		{
			return System.Math.Cos(value);
		}

		public static double Sin(double value)
		{
			return System.Math.Sin(value);
		}

		#endregion
	}
}
