namespace DRARITEC.Generic.Extensions
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public static class EnumExtensions
	{
		/// <summary>
		/// Method to extend enum with new TryParse functionality.
		/// </summary>
		public static bool TryParse<T>(this Enum theEnum, string valueToParse, out T returnValue)
		{
			bool success;
			try
			{
				returnValue = (T)Enum.Parse(typeof(T), valueToParse);
				success = true;
			}
			catch (Exception)
			{
				returnValue = default(T);
				success = false;
			}

			return success;
		}

		/// <summary>Returns a string of all the Enum options set in the value, separated by commas.</summary>
		/// <typeparam name="T">Any type of Enum.</typeparam>
		/// <returns>String of the set enum values separated by ", ". If none is set then it returns an empty string.</returns>
		public static string BeautyToString<T>(this T lc) where T : struct, IConvertible
		{
			var list = new List<string>();
			// The value must fit in Int32, or ToInt32 throws.
			var value = lc.ToInt32(null);
			foreach (T t in Enum.GetValues(typeof(T)))
			{
				var tv = t.ToInt32(null);
				if ((value & tv) != 0)
				{
					list.Add(t.ToString());
				}
			}

			return string.Join(", ", list.ToArray());
		}
	}
}
