/*
 * Maps each protocol message of the solution control server to its wire id. Every value comes from
 * the MessageId constant that the message class itself declares, so the enum holds no numbers of
 * its own and follows any change to those constants.
 */
namespace Torravan.Platform.Management.Protocols.SolutionControlServer
{
	/// <summary>
	/// Wire ids of the protocol messages, as the message classes declare them. Requests and events
	/// number apart, so an event may share its value with a request.
	/// </summary>
	internal enum EMessageID
	{
		/// <summary>
		/// Each initializer must be a compile-time constant. MessageId on every referenced class
		/// therefore has to be a const of a type convertible to int; a static readonly field or a
		/// property would not compile here.
		/// </summary>
		EmidEventAlarmInfo = Events.EventAlarmInfo.MessageId,
		EmidEventClientRegistered = Events.EventClientRegistered.MessageId,
		EmidEventCustomInfo = Events.EventCustomInfo.MessageId,
		EmidEventEnvironmentInfo = Events.EventEnvironmentInfo.MessageId,
		EmidEventError = Events.EventError.MessageId,
		EmidEventInfo = Events.EventInfo.MessageId,
		EmidEventXResponse = Events.EventXResponse.MessageId,
		/// <summary>
		/// Two members may hold one value. A switch over EMessageID then cannot list both as
		/// separate cases, because that is a duplicate case label. Turning such a value back into a
		/// name with ToString or Enum.GetName may yield either member's name.
		/// </summary>
		EmidRequestActivateApplicationAlarm = Requests.Alarms.RequestActivateApplicationAlarm.MessageId,
		EmidRequestChangeExecutionMode = Requests.Applications.RequestChangeExecutionMode.MessageId,
		EmidRequestCustomCommand = Requests.Applications.RequestCustomCommand.MessageId,
		EmidRequestDeactivateAlarm = Requests.Alarms.RequestDeactivateAlarm.MessageId,
		EmidRequestDeactivateAlarms = Requests.Alarms.RequestDeactivateAlarms.MessageId,
		EmidRequestDeactivateApplicationAlarm = Requests.Alarms.RequestDeactivateApplicationAlarm.MessageId,
		EmidRequestDeactivateApplicationAlarms = Requests.Alarms.RequestDeactivateApplicationAlarms.MessageId,
		EmidRequestGetActiveAlarms = Requests.Alarms.RequestGetActiveAlarms.MessageId,
		EmidRequestGetApplicationInfo = Requests.Applications.RequestGetApplicationInfo.MessageId,
		EmidRequestGetHostInfo = Requests.Hosts.RequestGetHostInfo.MessageId,
		EmidRequestGetSolutionInfo = Requests.Solutions.RequestGetSolutionInfo.MessageId,
		EmidRequestRegisterClient = Requests.RequestRegisterClient.MessageId,
		EmidRequestRetrieveEnvironment = Requests.RequestRetrieveEnvironment.MessageId,
		EmidRequestStartApplication = Requests.Applications.RequestStartApplication.MessageId,
		EmidRequestStartSolution = Requests.Solutions.RequestStartSolution.MessageId,
		EmidRequestStopAllApplications = Requests.Applications.RequestStopAllApplications.MessageId,
		EmidRequestStopApplication = Requests.Applications.RequestStopApplication.MessageId,
		EmidRequestStopApplicationGracefully = Requests.Applications.RequestStopApplicationGracefully.MessageId,
		EmidRequestStopSolution = Requests.Solutions.RequestStopSolution.MessageId,
		EmidRequestStopSolutionGracefully = Requests.Solutions.RequestStopSolutionGracefully.MessageId,
		EmidRequestSubscribe = Requests.RequestSubscribe.MessageId,
		EmidRequestUnsubscribe = Requests.RequestUnsubscribe.MessageId,
		EmidRequestXRequest = Requests.RequestXRequest.MessageId,
	}
}
