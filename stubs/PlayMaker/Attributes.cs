// Stand-in for PlayMaker: the attributes that scenario actions carry.
using System;

namespace HutongGames.PlayMaker
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RequiredFieldAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category)
		{
			Category = category;
		}

		public string Category { get; private set; }
	}
}
