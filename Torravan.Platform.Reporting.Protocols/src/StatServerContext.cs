/*
 * Holds the StatServer version for a connection, both as a string and as four integer parts. One
 * overload takes the parts directly, and the other parses them from the string.
 */
using System;
using Torravan.Platform.Commons.Connection.Configuration;

namespace Torravan.Platform.Reporting.Protocols
{
	public class StatServerContext : ServerContext
	{
		private int serverVersionMajor;

		private int serverVersionMinor;

		private int serverVersionBuildNumber;

		private int serverVersionBuildIndex;

		private string serverVersion;

		internal StatServerContext()
		{
		}

		public string ServerVersion => serverVersion;

		public int ServerVersionMajor => serverVersionMajor;

		public int ServerVersionMinor => serverVersionMinor;

		public int ServerVersionBuildNumber => serverVersionBuildNumber;

		public int ServerVersionBuildIndex => serverVersionBuildIndex;

		internal void SetServerVersion(string sVersion, int major, int minor, int buildNumber, int buildIndex)
		{
			serverVersion = sVersion;
			serverVersionMajor = major;
			serverVersionMinor = minor;
			serverVersionBuildNumber = buildNumber;
			serverVersionBuildIndex = buildIndex;
		}

		internal void SetServerVersion(string version)
		{
			serverVersion = version;
			// The parts are reset before parsing, so a null version leaves all four at 0. If
			// parsing throws, the new string is already stored and the parts stay 0.
			serverVersionMajor = 0;
			serverVersionMinor = 0;
			serverVersionBuildNumber = 0;
			serverVersionBuildIndex = 0;
			if (version != null)
			{
				string[] array = version.Split(new char[2]
				{
					'\\',
					'.'
				});
				if (array.Length != 4)
				{
					throw new ArgumentOutOfRangeException("Wrong version format");
				}
				// int.Parse throws FormatException if a part is empty or not a number, as in
				// "8..100.42".
				serverVersionMajor = int.Parse(array[0]);
				serverVersionMinor = int.Parse(array[1]);
				serverVersionBuildNumber = int.Parse(array[2]);
				serverVersionBuildIndex = int.Parse(array[3]);
			}
		}
	}
}
