/*
 * Defines the library's base exception, with the usual Exception constructors including the
 * protected one that serialization needs, and adds extension helpers for exceptions.
 * PreserveStackTrace uses reflection on private fields of System.Exception so an existing stack
 * trace stays visible when the exception is thrown again. EnvironmentInformation builds a single
 * string that describes the host, the runtime and the process.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Reflection;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons
{
  [Serializable]
  public class PlatformException : Exception
  {
    public PlatformException()
    {
    }

    public PlatformException(string message)
      : base(message)
    {
    }

    public PlatformException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected PlatformException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }

  public static class ExceptionExtention
  {
    public static void PreserveStackTrace(this Exception e)
    {
      FieldInfo remoteStackTraceString =
        typeof(Exception).GetField("_remoteStackTraceString",
                                   BindingFlags.Instance | BindingFlags.NonPublic);
      FieldInfo _stackTraceString =
        typeof(Exception).GetField("_stackTraceString",
                                   BindingFlags.Instance | BindingFlags.NonPublic);

      // If either private field is missing on the running runtime, nothing is changed.
      if (remoteStackTraceString != null && _stackTraceString != null)
      {
        try
        {
          string saveStackTrace = _stackTraceString.GetValue(e) as string;
          if (string.IsNullOrEmpty(saveStackTrace))
          {
            saveStackTrace = "";
          }

          // Copies the current trace, followed by a marker, into the remote-trace field and then
          // clears the local trace. A later throw records a fresh trace and the old text appears
          // in front of it. Any reflection failure is swallowed.
          remoteStackTraceString.SetValue(e, saveStackTrace + "\n[Rethrow at]\n");
          _stackTraceString.SetValue(e, null);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Ignores the exception argument and only lets the host summary be called as an extension
    /// method.
    /// </summary>
    public static string EnvironmentInformation(this Exception e)
    {
      return EnvironmentInformation();
    }

    public static string EnvironmentInformation()
    {
      StringBuilder sb = new StringBuilder("Environment: ");
      // Bitness comes from pointer size: 8 bytes means 64-bit. The other values are the OS version
      // parts, the CLR version, the default encoding and code page, and the processor count.
      sb.AppendFormat("{0} [{1}] {2}.{3}.{4} {5} | CLR: {6} | {7} ({8}) | CPU: [x{9}] \n",
        Environment.OSVersion.Platform,
        IntPtr.Size == 8 ? "64-bit" : "32-bit",
        Environment.OSVersion.Version.Major,
        Environment.OSVersion.Version.Minor,
        Environment.OSVersion.Version.Build,
        Environment.OSVersion.ServicePack,
        Environment.Version,
        System.Text.Encoding.Default.BodyName,
        System.Text.Encoding.Default.CodePage,
        Environment.ProcessorCount);

      // Includes machine, domain, user name and full command line.
      sb.AppendFormat("{0} [{1}\\{2}]: {3}",
        Environment.MachineName,
        Environment.UserDomainName,
        Environment.UserName,
        Environment.CommandLine);

      return sb.ToString();
    }
  }
}
