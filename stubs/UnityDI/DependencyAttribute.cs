// Stand-in for UnityDI: marks a property the container sets when it builds an object up.
using System;

namespace UnityDI
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class DependencyAttribute : Attribute
	{
		public DependencyAttribute()
		{
		}

		public DependencyAttribute(string name)
		{
			Name = name;
		}

		// Null for the unnamed registration of the property's type.
		public string Name { get; private set; }
	}
}
