/*
 * Stores one object for a container registration. When the value is removed or the manager is
 * disposed, it disposes that object if it implements IDisposable and then clears it, so a second
 * Dispose or RemoveValue does nothing.
 */
using System;

using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Infrastructure.DependencyInjection
{
	public class ContainerControlledLifetimeManagerEx : SynchronizedLifetimeManagerEx, IDisposable
	{
		private object value;

		protected override object SynchronizedGetValue()
		{
			return value;
		}

		protected override void SynchronizedSetValue( object newValue )
		{
			value = newValue;
		}

		public override void RemoveValue()
		{
			Dispose();
		}

		public void Dispose()
		{
			Dispose( true );
		}

		protected void Dispose( bool disposing )
		{
			if( value != null )
			{
				if( value is IDisposable )
				{
					( (IDisposable) value ).Dispose();
				}
				value = null;
			}
		}
	}
}
