/*
 * Builds the plain-text header written at the top of a log file. The header is a column of
 * label/value lines covering the configured application identity, the machine and command line,
 * the local time zone, the current UTC and local times, the process start and running time, the
 * working set, the OS and CLR versions, the loaded Torravan assemblies, and the file name. The
 * four identity properties are set by a constructor or by ApplyConfiguration, and FormatHeader
 * reads them again on every call. GetFileHeader fills a new StringBuilder through FormatHeader,
 * which passes the same 35-column line format to each overridable section writer. The
 * CODE_ANALYSIS symbol keeps the SuppressMessage attributes in the build.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Logging.Internal;

namespace Torravan.Platform.Logging
{
	/// <summary>
	/// Simple file header provider that prints application information, memory and usage data and framework assemblies.
	/// </summary>
	public class DefaultFileHeaderProvider : AbstractLogEnabled, IFileHeaderProvider, ICloneable
	{
		#region Properties

		protected string ApplicationName { get; set; }

		protected string ApplicationHost { get; set; }

		protected int ApplicationType { get; set; }

		protected int ApplicationId { get; set; }

		#endregion

		/// <summary>
		/// Unlike the constructors, which swap a null logger for a NullLogger, this override
		/// rejects null outright.
		/// </summary>
		protected override void OnEnableLogging(ILogger logger)
		{
			if (logger == null)
			{
				throw new ArgumentNullException("logger");
			}

			base.OnEnableLogging(logger);
		}

		public virtual object Clone()
		{
			// The copy shares the same logger instance. A subclass that changes the header should
			// also override Clone, or its copies will be plain DefaultFileHeaderProvider objects.
			return new DefaultFileHeaderProvider(this);
		}

		#region Constructor

		/// <summary>
		/// Takes its identity values from the option defaults and does not log anywhere.
		/// </summary>
		public DefaultFileHeaderProvider() 
			: this(OptionsDescriptions.ApplicationNameDefault.DefaultValue, 
				OptionsDescriptions.ApplicationHostDefault.DefaultValue, 
				OptionsDescriptions.ApplicationtIdDefault.DefaultValue,
				OptionsDescriptions.ApplicationTypeDefault.DefaultValue, 
				new NullLogger())
		{
		}
		
		public DefaultFileHeaderProvider(string applicationName, string applicationHost, int applicationId,
								  int applicationType, ILogger logger)
		{
			// Calls the base method directly, so the null check in the override is skipped and a
			// null logger becomes a NullLogger.
			base.OnEnableLogging(logger ?? new NullLogger());

			ApplicationHost = applicationHost;
			ApplicationName = applicationName;
			ApplicationType = applicationType;
			ApplicationId = applicationId;
		}
		
		/// <summary>
		/// Copies the four identity values and the logger of arg, so arg must not be null.
		/// </summary>
		protected internal DefaultFileHeaderProvider(DefaultFileHeaderProvider arg)
			: this(arg.ApplicationName, arg.ApplicationHost, arg.ApplicationId, arg.ApplicationType, arg.Logger)
		{
		}		
														
		#endregion

		/// <summary>
		/// Overwrites all four identity values at once, and configuration must not be null. Headers
		/// built afterwards use the new values.
		/// </summary>
		public virtual void ApplyConfiguration(ILogConfiguration configuration)
		{
			ApplicationName = configuration.ApplicationName;
			ApplicationType = configuration.ApplicationType;
			ApplicationId = configuration.ApplicationId;
			ApplicationHost = configuration.ApplicationHost;
		}

		public string GetFileHeader(string fileName)
		{
			try
			{
				//Build the string;
				var sb = new StringBuilder();
				FormatHeader(sb, fileName);
				return sb.ToString();
			}
			catch (Exception ex)
			{
				// Any failure, including a null builder check or an error in a section writer,
				// surfaces as a LoggerException. A null fileName is shown only as a placeholder in
				// the message.
				throw new LoggerException(
					string.Format(CultureInfo.InvariantCulture, "Error constructing file header for file {0} by {1}",
								  fileName ?? "<EMPTY FILENAME>", GetType()), ex);
			}
		}

		protected virtual void FormatHeader(StringBuilder targetBuilder, string fileName)
		{
			if (targetBuilder == null)
			{
				throw new ArgumentNullException("targetBuilder");
			}

			// The format left-aligns the label in 35 characters. For example, "Application Name:"
			// has 17 characters, so 18 spaces follow it before the value.
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Application Name:",
									   ApplicationName ?? "<NOT SET>")
						 .AppendLine();
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Application Type:", ApplicationType)
						 .AppendLine();
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Application Host (config spec):", ApplicationHost ?? "<NOT SET>")
						 .AppendLine();
            targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Application Host (machine name):", Environment.MachineName)
						 .AppendLine();
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Application Id:", ApplicationId)
						 .AppendLine();
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Command Line:", Environment.CommandLine)
						 .AppendLine();

			TimeZoneInfo timeZone = TimeZoneInfo.Local;
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Timezone Display name:",
									   timeZone.DisplayName)
						 .AppendLine();
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Timezone Standard name:",
									   timeZone.StandardName)
						 .AppendLine();
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Timezone Daylight name:",
									   timeZone.DaylightName)
						 .AppendLine();
			// BaseUtcOffset is the zone's standard offset and does not include any daylight-saving
			// shift in effect now.
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Timezone UTC offset:",
									   timeZone.BaseUtcOffset)
						 .AppendLine();

			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "UTC Time:",
									   Helpers.GetStringRepresentationOfTime(DateTime.UtcNow, TimeFormat.ISO8601))
						 .AppendLine();
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Local Time:",
									   Helpers.GetStringRepresentationOfTime(DateTime.Now, TimeFormat.ISO8601))
						 .AppendLine();

			// Each section gets the same line format so that its values line up with the lines
			// above.
			WriteProcessTimeSection(targetBuilder, "{0,-35}{1}");

			WriteMemorySection(targetBuilder, "{0,-35}{1}");

			// OS and CLR versions share one line, with the CLR part appended after a semicolon and
			// a tab.
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "Host Info:", Environment.OSVersion)
						 .AppendFormat(CultureInfo.InvariantCulture, ";\t.NET CLR Version: {0}", Environment.Version)
						 .AppendLine();
			WriteAssemblyUseInfo(targetBuilder, "{0,-35}{1}");
			// The file name comes last and is not checked. A null name leaves the value column
			// empty.
			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0,-35}{1}", "File:", fileName)
						 .AppendLine();
		}

		protected virtual void WriteAssemblyUseInfo(StringBuilder targetBuilder, string lineFormat)
		{
			if (targetBuilder == null)
			{
				throw new ArgumentNullException("targetBuilder");
			}

			// Only assemblies whose simple name starts with "Torravan." (any case) are listed,
			// sorted by that name, so the list is stable across runs.
			var libNames = AppDomain.CurrentDomain.GetAssemblies()
				.Where(assembly => assembly != null && assembly.GetName().Name.StartsWith("Torravan.", StringComparison.OrdinalIgnoreCase))
				.OrderBy(assembly => assembly.GetName().Name)
				.Select(assembly => assembly.GetName());

			foreach (var libName in libNames)
			{
				// Each listed assembly gets its own line with its full display name, including
				// version and culture.
				targetBuilder.AppendFormat(CultureInfo.InvariantCulture, lineFormat, "Library:", libName.FullName)
							 .AppendLine();
			}
		}

		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
		protected virtual void WriteProcessTimeSection(StringBuilder targetBuilder, string lineFormat)
		{
			if (targetBuilder == null)
			{
				throw new ArgumentNullException("targetBuilder");
			}

			// Reading the process start time can be refused by security policy. Only that refusal
			// is caught and drops this whole section, while other exceptions reach GetFileHeader.
			DateTime utcProcessStartTime;
			try
			{
				Process process = Process.GetCurrentProcess();
				utcProcessStartTime = process.StartTime.ToUniversalTime();
			}
			catch (SecurityException)
			{
				return;
			}

			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, lineFormat, "UTC Start Time:",
									   Helpers.GetStringRepresentationOfTime(utcProcessStartTime, TimeFormat.ISO8601))
						 .AppendLine();

			// The running time is the current UTC time minus the start time. For example, a start
			// at 10:00:00Z and now at 12:30:15Z gives 02:30:15 plus fractional seconds, written in
			// the default TimeSpan form.
			var processtTime = DateTime.Now.ToUniversalTime() - utcProcessStartTime;

			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, lineFormat, "Running Time:", processtTime)
						 .AppendLine();


		}

		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
		protected virtual void WriteMemorySection(StringBuilder targetBuilder, string lineFormat)
		{
			if (targetBuilder == null)
			{
				throw new ArgumentNullException("targetBuilder");
			}

			long memoryUsage;
			try
			{
				Process process = Process.GetCurrentProcess();
				// WorkingSet64 is the physical memory currently mapped to the process, in bytes.
				// On a SecurityException the memory line is left out rather than failing the
				// header.
				memoryUsage = process.WorkingSet64;
			}
			catch (SecurityException)
			{
				return;
			}

			targetBuilder.AppendFormat(CultureInfo.InvariantCulture, lineFormat, "Memory Usage (bytes):", memoryUsage)
						 .AppendLine();
		}
	}
}
