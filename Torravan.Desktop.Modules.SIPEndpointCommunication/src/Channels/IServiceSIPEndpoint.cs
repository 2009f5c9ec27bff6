/*
 * WCF service contract for the SIP endpoint. Every method and every property accessor is marked as
 * an operation, so remote callers can ping, start and stop the endpoint, mute or unmute the
 * microphone and speaker, read or set volumes, options and parameters, and read device names, call
 * count and status.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Torravan.Desktop.Modules.Voice.Model.Interactions;

namespace Torravan.Desktop.Modules.SIPEndpointCommunication.Channels
{
	[ServiceContract]
	public interface IServiceSIPEndpoint
	
	{
		[OperationContract]
		Dictionary<string,bool> Ping();
		
		[OperationContract]
		void Start();

		[OperationContract]
		void Stop();
		
		[OperationContract]
		void Dispose();

		[OperationContract]
		bool MuteMicrophone();

		[OperationContract]
		bool UnmuteMicrophone();

		[OperationContract]
		bool MuteSpeaker();

		[OperationContract]
		bool UnmuteSpeaker();

		/// <summary>
		/// OperationContract sits on the accessor because WCF operations must be methods; read-only
		/// properties therefore expose only a get operation.
		/// </summary>
		string DnSIP { [OperationContract] get; }

		string ServerSIP {[OperationContract] get; }

		Dictionary<string,string> Options { [OperationContract] get; [OperationContract] set; }

		int PingPeriod { [OperationContract] get; [OperationContract] set; }

		string VersionNumber { [OperationContract] get; }

		Dictionary<string, Object> SIPEndpointParameters { [OperationContract] get; [OperationContract] set; }

		bool IsHeadsetAvailable { [OperationContract] get; }

		bool IsMicrophoneMuted { [OperationContract] get; }

		int SpeakerVolume { [OperationContract] get; [OperationContract] set; }

		int MicrophoneVolume { [OperationContract] get; [OperationContract] set; }

		bool IsSpeakerMuted { [OperationContract] get;}

		int NbActiveCalls { [OperationContract] get; }

		bool IsEndpointActive { [OperationContract] get; }

		string SpeakerName { [OperationContract] get; }

		string MicrophoneName { [OperationContract] get; }
}
}
