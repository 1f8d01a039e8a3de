namespace DRARITEC.Generic.Extensions
{
	using System;

	public static class DoubleExtensions
	{
		public static double Ceiling(this double value)
		{
			return Math.Ceiling(value);
		}

		/// <summary>
		/// Clamps the specified value. The two values are sorted, so the larger one is used as a maximum and the smaller one as a minimum.
		/// </summary>
		/// <param name="value">The value to clamp.</param>
		/// <param name="first">The first boundary.</param>
		/// <param name="second">The second boundary.</param>
		public static double Clamp(this double value, double first, double second)
		{
			if (first <= second)
			{
				if (value < first)
				{
					return first;
				}
				else if (value > second)
				{
					return second;
				}
			}
			else
			{
				if (value > first)
				{
					return first;
				}
				else if (value < second)
				{
					return second;
				}
			}

			return value;
		}

		public static double Floor(this double value)
		{
			return Math.Floor(value);
		}

		/// <summary>
		/// Math.Round defaults to banker's rounding: 2.5 gives 2 and 3.5 gives 4.
		/// </summary>
		public static double Round(this double value)
		{
			return Math.Round(value);
		}
	}
}
