/*
 * Read-only view of one file target. The common target fields come from
 * TargetConfigurationReadOnly, and the file-specific ones are read from a FileConfiguration built
 * from the source in the constructor. Every setter throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Text;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal.Configuration
{
	internal class FileConfigurationReadOnly : TargetConfigurationReadOnly, IFileConfiguration
	{
		private readonly FileConfiguration fileConfig;

		public FileConfigurationReadOnly(IFileConfiguration configuration) : base(configuration)
		{
			fileConfig = new FileConfiguration(configuration);
		}

		public string File
		{
			get { return fileConfig.File; }
			set { throw new NotSupportedException(); }
		}

		public TimeFormat TimeFormat
		{
			get { return fileConfig.TimeFormat; }
			set { throw new NotSupportedException(); }
		}

		public MessageHeaderFormat MessageHeaderFormat
		{
			get { return fileConfig.MessageHeaderFormat; }
			set { throw new NotSupportedException(); }
		}

		public SegmentationConfiguration Segmentation
		{
			get { return fileConfig.Segmentation; }
			set { throw new NotSupportedException(); }
		}
	
		public ExpirationConfiguration Expiration
		{
			get { return fileConfig.Expiration; }
			set { throw new NotSupportedException(); }
		}

		public string Encoding
		{
			get { return fileConfig.Encoding; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Builds three lines. The first holds the common target fields plus Encoding, shown as
		/// "null" when unset. The second holds the file path. The third holds the header format,
		/// segmentation and expiration.
		/// </summary>
		public override string ToString()
		{
			var res = new StringBuilder();
			res.AppendFormat(CultureInfo.InvariantCulture, "FileConfiguration: [IsEnabled = {0}] [Verbose = {1}] [IsReadOnly = {2}] [Filter = {3}] [Encoding={4}] {5}",
				IsEnabled, Verbose, IsReadOnly, Filter, Encoding ?? "null", Environment.NewLine);
			res.AppendFormat(CultureInfo.InvariantCulture, "File: [{0}]{1}", File, Environment.NewLine);
			res.AppendFormat(CultureInfo.InvariantCulture, "[MessageHeaderFormat {0}] [Segmentation {1}] [Expiration {2}]",
				MessageHeaderFormat, Segmentation, Expiration);
			return res.ToString();			
		}
	}
}
