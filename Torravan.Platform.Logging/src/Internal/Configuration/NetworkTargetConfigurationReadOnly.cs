/*
 * Read-only view of the network target. The common fields come from TargetConfigurationReadOnly.
 * Buffering, in-memory buffer capacity, spool file and expiry term are read from a
 * NetworkTargetConfiguration built from the source in the constructor. Every setter throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Text;
using Torravan.Platform.Logging.Configuration;

namespace Torravan.Platform.Logging.Internal.Configuration
{
	internal class NetworkTargetConfigurationReadOnly : TargetConfigurationReadOnly, INetworkTargetConfiguration
	{
		private readonly NetworkTargetConfiguration targetConfig;

		public NetworkTargetConfigurationReadOnly(INetworkTargetConfiguration configuration) : base(configuration)
		{
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			targetConfig = new NetworkTargetConfiguration(configuration);
		}

		public Buffering Buffering
		{
			get
			{
				return targetConfig.Buffering;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public int InMemoryBufferCapacity
		{
			get
			{
				return targetConfig.InMemoryBufferCapacity;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public string SpoolFile
		{
			get
			{
				return targetConfig.SpoolFile;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public TimeSpan Expire
		{
			get
			{
				return targetConfig.Expire;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Writes two lines, each ending with Environment.NewLine: first the common target fields,
		/// then the buffering, capacity, spool file and expiry term.
		/// </summary>
		public override string ToString()
		{
			var res = new StringBuilder();
			res.AppendFormat( CultureInfo.InvariantCulture, 
				"NetworkTargetConfiguration: [IsEnabled = {0}] [Verbose = {1}] [IsReadOnly = {2}] [Filter = {3}] {4}",
							IsEnabled, Verbose, IsReadOnly, Filter, Environment.NewLine);
			res.AppendFormat(CultureInfo.InvariantCulture, "[Buffering: {0}] [In-Memory-Buffer capacity: {1}] [Spooling file {2}] [Expire term {3}]{4}", 
				Buffering, InMemoryBufferCapacity, SpoolFile, Expire, Environment.NewLine);
			return res.ToString();
		}
	}
}
