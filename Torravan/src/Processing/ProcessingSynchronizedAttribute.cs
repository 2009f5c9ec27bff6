/*
 * Data-less marker for classes, allowed once per class and inherited by subclasses.
 */
using System;

namespace Torravan.Processing
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	[Obsolete]
	public sealed class ProcessingSynchronizedAttribute : Attribute
	{
		public ProcessingSynchronizedAttribute()
		{

		}
	}
}
