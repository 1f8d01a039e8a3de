/*
 * Fills, shuffles and stably sorts arrays in place.
 */
namespace DRARITEC.Generic.Extensions
{
	using System;
	using Any = System.Object;

	public static class ArrayExtensions
	{
		public static void Fill<T>(this T[] array, T value)
		{
			for (int i = 0; i < array.Length; ++i)
			{
				array[i] = value;
			}
		}

		public static void Fill<T>(this T[] array, Func<T> gen)
		{
			for (int i = 0; i < array.Length; ++i)
			{
				// gen runs once per element, so each slot can receive its own instance.
				array[i] = gen();
			}
		}

		public static void Fill<T>(this T[] array, Func<int, T> gen)
		{
			for (int i = 0; i < array.Length; ++i)
			{
				array[i] = gen(i);
			}
		}

		public static void Shuffle<T>(this T[] arr)
		{
			for (var i = 0; i < arr.Length; i++)
			{
				T tmp = arr[i];
				int randomIndex = RandomUtils.Next(i + 1);
				arr[i] = arr[randomIndex];
				arr[randomIndex] = tmp;
			}
		}

		public static void Shuffle<T>(this T[] arr, int startIndex, int endIndex)
		{
			T tmp;
			// Bounds are clamped: with Length 5, start -2 and end 9 give the range 0 to 5, while
			// start 7 and end 3 give 4 to 4, so nothing moves.
			var minIndex = startIndex <= 0
				? 0
				: (startIndex >= arr.Length ? arr.Length - 1 : startIndex);
			var maxIndex = endIndex > arr.Length
				? arr.Length
				: (endIndex <= minIndex ? minIndex : endIndex);
			for (var i = minIndex; i < maxIndex; ++i)
			{
				tmp = arr[i];
				var randomIndex = (int)RandomUtils.Range(minIndex, maxIndex);
				arr[i] = arr[randomIndex];
				arr[randomIndex] = tmp;
			}
		}

		/// <summary>
		/// This is an insertion sort. Only elements that compare strictly greater than the key are
		/// shifted, so equal elements keep their order; in the worst case the cost grows with the
		/// square of the length.
		/// </summary>
		public static void StableSort<T>(this T[] source, Comparison<T> comparison)
		{
			int n = source.Length;
			for (int j = 1; j < n; j++)
			{
				var key = source[j];

				var i = j - 1;
				while (i >= 0 && comparison(source[i], key) > 0)
				{
					source[i + 1] = source[i];
					i--;
				}

				source[i + 1] = key;
			}
		}
	}
}
