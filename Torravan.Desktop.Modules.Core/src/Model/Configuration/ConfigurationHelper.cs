/*
 * Maps a configuration string to a three-state value: true, false or not defined.
 */
using System;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;

namespace Torravan.Desktop.Modules.Core.Model.Configuration
{
	internal class ConfigurationHelper : IConfigurationHelper
	{
		/// <summary>
		/// Matching ignores case but not whitespace. For example, "Yes" gives True, "0" gives
		/// False, and " true", "maybe" or null give NotDefined.
		/// </summary>
		public State GetBoolean(string value)
		{
			if (value == null)
			{
				return State.NotDefined;
			}

			string strEr = value.ToLower();
			if ("true".Equals( strEr ) || "on".Equals( strEr ) || "yes".Equals( strEr ) || "1".Equals( strEr ))
			{
				return State.True;
			}
			else if ("false".Equals( strEr ) || "off".Equals( strEr ) || "no".Equals( strEr ) || "0".Equals( strEr ))
			{
				return State.False;
			}
			else
			{
				return State.NotDefined;
			}
		}
	}
}
