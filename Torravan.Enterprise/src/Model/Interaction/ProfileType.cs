/*
 * Interaction sub-type profiles. Values from Adhoc onward are implicit and count up from Consult
 * (5): Adhoc is 6, running through wrapup at 28. Inserting a member before the end therefore
 * renumbers every later one.
 */
namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// Profiling that might help with identifying various interactions sub-types.
	/// </summary>
	public enum ProfileType
	{
		Unknown = 0,
		Primary = 1,
		PrimaryInConf = 2,
		Transfered = 3,
		TransferedInConf = 4,
		Consult = 5,
		Adhoc,
		Conference,
		Confsvc,
		ConsultPlus,
		EnterpriseInbound,
		EnterpriseInboundConference,
		EnterpriseInboundExternal,
		EnterpriseInboundInternal,
		ICDInbound,
		IClientInboundAgentPlacing,
		Monitored,
		Monitoring,
		BlindTransfer,
		Consult_Held,
		Consulted,
		Empty,
		OneStepConferenceCall,
		OneStepOutboundConferenceCall,
		Transfer,
		ConsultationConference,
		ConsultationConsult,
		ConsultationTransfer,
		wrapup
	}
}
