/*
 * Contracts and enums for the configuration metadata model. The name interfaces carry both a name
 * and a subject name, each as a plain string and as an XName. The class and attribute variants add
 * the matching pair of descriptions, the list variants add an item name and references for
 * deleted, changed and added items, and CfgTypeMask flags classify metadata kinds.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Torravan.Platform.Configuration.Protocols.Metadata
{
	public interface ICfgNameOperationalInfo
	{
      string     Name        { get; }
      string     SubjectName { get; }
      XName      XName       { get; }
      XName      SubjectXName{ get; }
	}

	public interface ICfgClassOperationalInfo : ICfgNameOperationalInfo
	{
		CfgDescriptionClass ClassDescription   { get; }
		CfgDescriptionClass SubjectClassDescription   { get; }
	}

	public interface ICfgAttributeOperationalInfo : ICfgNameOperationalInfo
	{
		CfgDescriptionAttribute AttributeDescription   { get; }
		CfgDescriptionAttribute SubjectAttributeDescription   { get; }
	}


  public interface ICfgListItemInfo
  {
    string        ItemName
    {
      get;
    }
  }

  public interface ICfgListOperationalInfo : ICfgListItemInfo
  {
		CfgDescriptionAttributeReference DeletedItemsAttributeDescription   { get; }
		CfgDescriptionAttributeReference ChangedItemsAttributeDescription   { get; }
		CfgDescriptionAttributeReference AddedItemsAttributeDescription     { get; }
  }

  /// <summary>
  /// Exposes a value as enum type E; E is unconstrained, so any type fits.
  /// </summary>
  public interface ICfgEnum<E>
  {
    E CfgEnum
    {
      get;
    }
  }

  /// <summary>
  /// Unknown is 0, so default(CfgOperation) is Unknown; Add, Change and Remove follow as 1, 2 and
  /// 3.
  /// </summary>
  public enum CfgOperation
  {
    Unknown = 0,
    Add,
    Change,
    Remove
  }

	/// <summary>
	/// Each member is a single bit, so kinds combine with |, e.g. List | Reference is 4096 + 64 =
	/// 4160; None is 0 and tests as no kind.
	/// </summary>
	[Flags]
	public enum CfgTypeMask
	{
		None = 0,

		Class =     1 << 0,
		Object =    1 << 1,
		Structure = 1 << 2,
      Enum =      1 << 3,
      Attribute = 1 << 4,

      Primitive = 1 << 5,
      Reference = 1 << 6,
		Flag      = 1 << 7,
		Integer   = 1 << 8,
		String    = 1 << 9,
		Time       = 1 << 10,
		Link       = 1 << 11,

      List = 1 << 12,
      Delta = 1 << 13,
      Alias = 1 << 14,
      KvList = 1 << 15,
      Group = 1 << 16,
      Schema = 1 << 17,
      BriefInfo = 1 << 18


	}
}
