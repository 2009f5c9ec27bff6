/*
 * Pairs a party evaluation outcome with the configuration person found, if any.
 */
using System;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
  public class ResultPerson
  {
    public ResultPersonType Type { get; set; }
    public CfgPerson CfgPerson { get; set; }
  }
}
