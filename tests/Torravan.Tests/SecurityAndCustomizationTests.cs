/*
 * Checks that a failed principal lookup does not block a later write to the same subject from
 * another thread, and that an unset customization option prints with its key.
 */
using System;
using System.Security.Principal;
using System.Threading;
using Torravan.Configuration;
using Torravan.Security;
using Xunit;

#pragma warning disable 0618
namespace Torravan.Tests
{
	public class SecurityAndCustomizationTests
	{
		[Fact]
		public void ASubjectStaysWritableAfterALookupWithoutAType()
		{
			var subject = new Subject();
			Assert.ThrowsAny<ArgumentException>(() => subject.GetPrincipal(null));

			// The add runs on another thread and must finish within five seconds, or the test
			// fails instead of hanging.
			var writer = new Thread(() => subject.Add("Basic", new GenericPrincipal(new GenericIdentity("agent"), null)));
			writer.IsBackground = true;
			writer.Start();

			Assert.True(writer.Join(5000));
			Assert.Equal("agent", subject.GetPrincipal("Basic").Identity.Name);
		}

		[Fact]
		public void AnUnsetTextOptionPrintsWithItsKey()
		{
			Assert.Contains("Logger.AssemblyLocation", PsdkCustomization.LogFactory.AssemblyLocation.ToString());
		}
	}
}
