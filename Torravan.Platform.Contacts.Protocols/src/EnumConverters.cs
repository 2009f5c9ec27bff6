using System;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer
{
	/// <summary>
	/// Maps Statuses to and from its wire integer; an integer naming no member gives null.
	/// </summary>
	internal class StatusesEnumConverter
	{
		public static NullableStatuses ToEnum(NullableInt val)
		{
			if (Enum.IsDefined(typeof(Statuses), (int)val))
				return (Statuses)(int)val;
			return null;
		}

		public static NullableInt FromEnum(NullableStatuses val)
		{
			if (val == null)
				return null;
			return (int)(Statuses)val;
		}
	}

	/// <summary>
	/// Maps DataSourceType to and from the member's name on the wire; text naming no member gives null.
	/// </summary>
	internal class DataSourceTypeEnumConverter
	{
		public static NullableDataSourceType ToEnum(string val)
		{
			if (Enum.IsDefined(typeof(DataSourceType), val))
				return (DataSourceType)Enum.Parse(typeof(DataSourceType), val);
			return null;
		}

		public static string FromEnum(NullableDataSourceType val)
		{
			if (val == null)
				return null;
			return ((DataSourceType)val).ToString();
		}
	}

	/// <summary>
	/// Maps Prefixes to and from the member's name on the wire; text naming no member gives null.
	/// </summary>
	internal class PrefixesEnumConverter
	{
		public static NullablePrefixes ToEnum(string val)
		{
			if (Enum.IsDefined(typeof(Prefixes), val))
				return (Prefixes)Enum.Parse(typeof(Prefixes), val);
			return null;
		}

		public static string FromEnum(NullablePrefixes val)
		{
			if (val == null)
				return null;
			return ((Prefixes)val).ToString();
		}
	}

	/// <summary>
	/// Maps Operators to and from the member's name on the wire; text naming no member gives null.
	/// </summary>
	internal class OperatorsEnumConverter
	{
		public static NullableOperators ToEnum(string val)
		{
			if (Enum.IsDefined(typeof(Operators), val))
				return (Operators)Enum.Parse(typeof(Operators), val);
			return null;
		}

		public static string FromEnum(NullableOperators val)
		{
			if (val == null)
				return null;
			return ((Operators)val).ToString();
		}
	}

	/// <summary>
	/// Maps SortMode to and from the member's name on the wire; text naming no member gives null.
	/// </summary>
	internal class SortModeEnumConverter
	{
		public static NullableSortMode ToEnum(string val)
		{
			if (Enum.IsDefined(typeof(SortMode), val))
				return (SortMode)Enum.Parse(typeof(SortMode), val);
			return null;
		}

		public static string FromEnum(NullableSortMode val)
		{
			if (val == null)
				return null;
			return ((SortMode)val).ToString();
		}
	}

	/// <summary>
	/// Maps IndexNameType to and from the member's name on the wire; text naming no member gives null.
	/// </summary>
	internal class IndexNameTypeEnumConverter
	{
		public static NullableIndexNameType ToEnum(string val)
		{
			if (Enum.IsDefined(typeof(IndexNameType), val))
				return (IndexNameType)Enum.Parse(typeof(IndexNameType), val);
			return null;
		}

		public static string FromEnum(NullableIndexNameType val)
		{
			if (val == null)
				return null;
			return ((IndexNameType)val).ToString();
		}
	}

	/// <summary>
	/// Maps ErrorCodes to and from the member's name on the wire; text naming no member gives null.
	/// </summary>
	internal class ErrorCodesEnumConverter
	{
		public static NullableErrorCodes ToEnum(string val)
		{
			if (Enum.IsDefined(typeof(ErrorCodes), val))
				return (ErrorCodes)Enum.Parse(typeof(ErrorCodes), val);
			return null;
		}

		public static string FromEnum(NullableErrorCodes val)
		{
			if (val == null)
				return null;
			return ((ErrorCodes)val).ToString();
		}
	}
}
