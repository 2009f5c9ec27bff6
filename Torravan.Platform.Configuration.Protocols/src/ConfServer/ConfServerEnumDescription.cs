/*
 * Returns an empty string for every enum type and value it is given.
 */
using System;

namespace Torravan.Platform.Configuration.Protocols.ConfServer
{
	public class ConfServerEnumDescription
	{
		public static string GetDescription(Type enumType, int value)
		{
			return "";
		}
	}
}
