/*
 * Data-less class marker, allowed once per class and inherited by subclasses.
 */
using System;

namespace Torravan.Processing.Stages
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	[Obsolete]
	public sealed class AutoRegisteredStageAttribute : Attribute
	{
		public AutoRegisteredStageAttribute()
		{

		}
	}
}
