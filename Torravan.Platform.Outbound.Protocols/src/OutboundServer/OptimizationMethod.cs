/*
 * Optimization methods numbered 0 to 5; OutboundServerEnumDescription gives each a readable
 * phrase.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundServer
{
	public enum OptimizationMethod
	{
	  NoOptimizationMethod = 0,
	  BusyFactor = 1,
	  OverdialRate = 2,
	  WaitTime = 3,
	  DistributionTime = 4,
	  MaximumGain = 5,
	}
}
