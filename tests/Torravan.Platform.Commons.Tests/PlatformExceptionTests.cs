/*
 * Throws and catches a PlatformException, then checks that its StackTrace holds neither an
 * 'Environment:' section nor the process command line.
 */
using System;
using Torravan.Platform.Commons;
using Xunit;

namespace Torravan.Platform.Commons.Tests
{
  public class PlatformExceptionTests
  {
    [Fact]
    public void APlatformExceptionTraceHoldsOnlyTheCallFrames()
    {
      PlatformException caught = null;
      try
      {
        throw new PlatformException("failed");
      }
      catch (PlatformException e)
      {
        caught = e;
      }

      Assert.DoesNotContain("Environment:", caught.StackTrace);
      Assert.DoesNotContain(Environment.CommandLine, caught.StackTrace);
    }
  }
}
