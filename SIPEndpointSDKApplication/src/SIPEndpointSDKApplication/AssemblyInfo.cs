using System.Collections.Generic;

namespace SIPEndpointSDKApplication
{
    #region Step 1: Define a Service Contract

    [System.ServiceModel.ServiceContract]
    public interface IServiceSIPEndpoint
    {
        //
        // The methods that can be called remotely
        //
        [System.ServiceModel.OperationContract]
        System.Collections.Generic.Dictionary<string,bool> Ping();

        [System.ServiceModel.OperationContract]
        void Start();

        [System.ServiceModel.OperationContract]
        void Stop();

        [System.ServiceModel.OperationContract]
        void Dispose();

        [System.ServiceModel.OperationContract]
        bool MuteMicrophone();

        [System.ServiceModel.OperationContract]
        bool UnmuteMicrophone();

        [System.ServiceModel.OperationContract]
        bool MuteSpeaker();

        [System.ServiceModel.OperationContract]
        bool UnmuteSpeaker();

        //
        // The properties that define this service
        //
        string DnSIP
        {
            [System.ServiceModel.OperationContract]
            get;
        }

        string ServerSIP
        {
            [System.ServiceModel.OperationContract]
            get;
        }

        System.Collections.Generic.Dictionary<string, string> Options
        {
            [System.ServiceModel.OperationContract]
            get; [System.ServiceModel.OperationContract]
            set;
        }

        int PingPeriod
        {
            [System.ServiceModel.OperationContract]
            get; [System.ServiceModel.OperationContract]
            set;
        }

        string VersionNumber
        {
            [System.ServiceModel.OperationContract]
            get;
        }

        System.Collections.Generic.Dictionary<string, object> SIPEndpointParameters
        {
            [System.ServiceModel.OperationContract]
              get;
            [System.ServiceModel.OperationContract]
              set;
        }

        bool IsHeadsetAvailable
        {
            [System.ServiceModel.OperationContract]
            get;
        }

        bool IsMicrophoneMuted
        {
            [System.ServiceModel.OperationContract]
              get;
        }

		int SpeakerVolume
		{
            [System.ServiceModel.OperationContract]
              get;
            [System.ServiceModel.OperationContract]
              set;
        }

		int MicrophoneVolume
		{
            [System.ServiceModel.OperationContract]
              get;
            [System.ServiceModel.OperationContract]
              set;
        }

        bool IsSpeakerMuted
        {
            [System.ServiceModel.OperationContract]
              get;
        }

        int NbActiveCalls
        {
            [System.ServiceModel.OperationContract]
              get;
        }

        bool IsEndpointActive
        {
            [System.ServiceModel.OperationContract]
              get;
        }

        string SpeakerName
        {
            [System.ServiceModel.OperationContract]
            get;
        }

        string MicrophoneName
        {
            [System.ServiceModel.OperationContract]
            get;
        }

    }
    #endregion

}
