/*
 * Marks a method with an optional name, which GetName returns; the parameterless constructor
 * leaves that name null.
 */
using System;

namespace Microsoft.Deployment.WindowsInstaller
{
	[Serializable]
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class CustomActionAttribute : Attribute
	{
		private string name;

		public CustomActionAttribute()
			: this(null)
		{
		}

		public CustomActionAttribute(string name)
		{
			this.name = name;
		}

		public string GetName()
		{
			return name;
		}
	}
}
