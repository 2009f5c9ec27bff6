using System;
using Torravan.Enterprise.Core;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using ForwardMode = Torravan.Enterprise.Model.Device.ForwardModeType;
using Torravan.Enterprise.Agent;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// This is an ESDK interface to support Agent related operations for the Agent, such as Login, Logout, Ready, NotReady, etc.
    /// </summary>
    public interface IAgentService
    {
        /// <summary>
        /// This method synchronously initiates a call forwarding request from the specified agent with a list of key-value
        /// pair argument reasons, with the specified -cancel! forwarding mode using a the specified communication channel.
        /// There is no interaction specified.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="forwardMode">the forwarding mode as defined by ForwardModeType</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> CallForwardCancel(IAgent agent, IClientChannel channel, ForwardMode forwardMode, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// This method synchronously initiates a call forwarding request from the specified agent with a list of key-value
        /// pair argument reasons, with the specified -cancel! forwarding mode using a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. There is no interaction specified.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="forwardMode">the forwarding mode as defined by ForwardModeType</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> CallForwardCancel(IAgent agent, IClientChannel channel, Torravan.Enterprise.Model.Device.ForwardModeType forwardMode,
                                      KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a call forwarding request from the specified agent with a list of key-value
        /// pair argument reasons, with the specified -cancel! forwarding mode using a the specified communication channel.
        /// There is no interaction specified. Completion callback information
        /// including the resulting operation state, and objects are returned in IAsyncResault. Applications must invoke
        /// EndCallForwardCancel to obtain the envelope that contains the resulting IAgent when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="forwardMode">the forwarding mode as defined by ForwardModeType</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginCallForwardCancel(IAgent agent, IClientChannel channel, ForwardMode forwardMode, KeyValueCollection reasons,
                                            KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a call forwarding request from the specified agent with a list of key-value
        /// pair argument reasons, with the specified -cancel! forwarding mode using a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. There is no interaction specified.
        /// Completion callback information including the resulting operation state, and objects are returned in IAsyncResault.
        /// Applications must invoke EndCallForwardCancel to obtain the IAgent results when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="forwardMode">the forwarding mode as defined by ForwardModeType</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginCallForwardCancel(IAgent agent, IClientChannel channel, ForwardMode forwardMode, KeyValueCollection reasons,
                                            KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method synchronously retrieves IAgent results from the IAsyncResault argument, where the FI results has
        /// been returned by a previous CallForwardCancel operation.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="aResult">the result of the previous CallForwardCancel operation</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> EndCallForwardCancel(IAgent agent, IAsyncResult aResult);
        /// <summary>
        /// This method synchronously initiates a call forwarding request from the specified agent to the specified phone number
        /// with a list of key-value pair argument reasons, with the specified -forwarding! forwarding mode using a the specified communication channel.
        /// There is no interaction specified.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="number">the phone number to which incoming calls should be forwarded to</param>
        /// <param name="forwardMode">the forwarding mode as defined by ForwardModeType</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> CallForwardSet(IAgent agent, IClientChannel channel, string number, ForwardMode forwardMode,
                                   KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// This method synchronously initiates a call forwarding request from the specified agent to the specified phone number
        /// with a list of key-value pair argument reasons, with the specified -forwarding! forwarding mode using a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. There is no interaction specified.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="number">the phone number to which incoming calls should be forwarded to</param>
        /// <param name="forwardMode">the forwarding mode as defined by ForwardModeType</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> CallForwardSet(IAgent agent, IClientChannel channel, string number, ForwardMode forwardMode,
                                   KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a call forwarding request from the specified agent to the specified phone number
        /// with a list of key-value pair argument reasons, with the specified -forwarding! forwarding mode using a the specified communication channel.
        /// There is no interaction specified. Completion callback information
        /// including the resulting operation state, and objects are returned in IAsyncResault. Applications must invoke
        /// EndCallForwardSet to obtain the envelope that contains the resulting IAgent when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="number">the phone number to which incoming calls should be forwarded to</param>
        /// <param name="forwardMode">the forwarding mode as defined by ForwardModeType</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginCallForwardSet(IAgent agent, IClientChannel channel, string number,
                                        Torravan.Enterprise.Model.Device.ForwardModeType forwardMode,
                                        KeyValueCollection reasons, KeyValueCollection extensions,
                                        AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a call forwarding request from the specified agent to the specified phone number
        /// with a list of key-value pair argument reasons, with the specified -forwarding! forwarding mode using a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. There is no interaction specified.
        /// Completion callback information including the resulting operation state, and objects are returned in IAsyncResault.
        /// Applications must invoke EndCallForwardSet to obtain the IAgent results when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="number">the phone number to which incoming calls should be forwarded to</param>
        /// <param name="forwardMode">the forwarding mode as defined by ForwardModeType</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginCallForwardSet(IAgent agent, IClientChannel channel, string number,
                                        Torravan.Enterprise.Model.Device.ForwardModeType forwardMode,
                                        KeyValueCollection reasons, KeyValueCollection extensions, int timeOut,
                                        AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method synchronously retrieves IAgent results from the IAsyncResault argument, where the FI results has
        /// been returned by a previous CallForwardSet operation.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="aResult">the result of the previous CallForwardSet operation</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> EndCallForwardSet(IAgent agent, IAsyncResult aResult);
        /// <summary>
        /// This method synchronously initiates a login request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="password">the agent password used when logging into the specified queue</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> Login(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData);
        /// <summary>
        /// This method synchronously initiates a login request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel. There is no specified timeout for the
        /// request to be successfully executed on the OCS.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="password">the agent password used when logging into the specified queue</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> Login(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a login request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel. Completion callback information including
        /// the resulting operation state, and objects are returned in IAsyncResault. Applications must invoke
        /// EndLogin to obtain the envelope that contains the resulting IAgent when the callback notifies that this
        /// asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="password">the agent password used when logging into the specified queue</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginLogin(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack,
                                  object context, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a login request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. Completion callback information including the resulting operation state, and objects
        /// are returned in IAsyncResault. Applications must invoke EndLogin to obtain the envelope that contains the
        /// resulting IAgent when the callback notifies that this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="password">the agent password used when logging into the specified queue</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginLogin(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, string password, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method synchronously retrieves IAgent results from the IAsyncResault argument, where the FI results has
        /// been returned by a previous Login operation.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="aResult">the result of the previous Login operation</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> EndLogin(IAgent agent, IAsyncResult aResult);
        /// <summary>
        /// This method synchronously initiates a logout request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="password">the agent password used when logging into the specified queue</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> Logout(IAgent agent, IClientChannel channel, string queue, string password, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// This method synchronously initiates a logout request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="password">the agent password used when logging into the specified queue</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> Logout(IAgent agent, IClientChannel channel, string queue, string password, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a logout request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// There is no timeout value specified to control the request to OCS.
        /// Completion callback information including the resulting operation state, and objects are returned in IAsyncResault.
        /// Applications must invoke EndLogout to obtain the envelope that contains the resulting IAgent when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="password">the agent password used when logging into the specified queue</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginLogout(IAgent agent, IClientChannel channel, string queue, string password, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a logout request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout.
        /// Completion callback information including the resulting operation state, and objects are returned in IAsyncResault.
        /// Applications must invoke EndLogout to obtain the envelope that contains the resulting IAgent when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="password">the agent password used when logging into the specified queue</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginLogout(IAgent agent, IClientChannel channel, string queue, string password, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method synchronously retrieves IAgent results from the IAsyncResault argument, where the FI results has
        /// been returned by a previous Logout operation.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="aResult">the result of the previous Logout operation</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> EndLogout(IAgent agent, IAsyncResult aResult);
        /// <summary>
        /// This method synchronously initiates a not ready request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> NotReady(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// This method synchronously initiates a not ready request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel. The requesting agent will receive a failure exception
        /// if the operation is not successfully executed within the specified timeout.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> NotReady(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a not ready request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. Completion callback information including the resulting operation state, and objects are
        /// returned in IAsyncResault. Applications must invoke EndNotReady to obtain the envelope that contains the
        /// resulting IAgent when the callback notifies that this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginNotReady(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a not ready request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// Completion callback information including the resulting operation state, and objects are returned in IAsyncResault.
        /// Applications must invoke EndNotReady to obtain the envelope that contains the resulting IAgent when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginNotReady(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method synchronously retrieves IAgent results from the IAsyncResault argument, where the FI results has
        /// been returned by a previous NotReady operation.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="aResult">the result of the previous NotReady operation</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> EndNotReady(IAgent agent, IAsyncResult aResult);
        /// <summary>
        /// This method synchronously initiates a ready request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> Ready(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// This method synchronously initiates a ready request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> Ready(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a ready request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// There is no timeout value specified to control the request to OCS.
        /// Completion callback information including the resulting operation state, and objects are returned in IAsyncResault.
        /// Applications must invoke EndReady to obtain the envelope that contains the resulting IAgent when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginReady(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a ready request from the specified agent into the specified queue using
        /// the specified work mode and a the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. Completion callback information including the resulting operation state, and objects
        /// are returned in IAsyncResault. Applications must invoke EndReady to obtain the envelope that contains the
        /// resulting IAgent when the callback notifies that this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="queue">the queue that the agent is logging into</param>
        /// <param name="workMode">the work mode as defined by WorkMode</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginReady(IAgent agent, IClientChannel channel, string queue, WorkMode workMode, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method synchronously retrieves IAgent results from the IAsyncResault argument, where the FI results has
        /// been returned by a previous Ready operation.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="aResult">the result of the previous Ready operation</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> EndReady(IAgent agent, IAsyncResult aResult);
        /// <summary>
        /// This method synchronously initiates a set DND off request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> SetDNDOff(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// This method synchronously initiates a set DND off request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> SetDNDOff(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a set DND off request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// There is no timeout value specified to control the request to OCS.
        /// Completion callback information including the resulting operation state, and objects are returned in IAsyncResault.
        /// Applications must invoke EndSetDNDOff to obtain the envelope that contains the resulting IAgent when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginSetDNDOff(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a set DND off request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. Completion callback information including the resulting operation state, and objects
        /// are returned in IAsyncResault. Applications must invoke EndSetDNDOff to obtain the envelope that contains the
        /// resulting IAgent when the callback notifies that this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginSetDNDOff(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method synchronously retrieves IAgent results from the IAsyncResault argument, where the FI results has
        /// been returned by a previous SetDNDOff operation.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="aResult">the result of the previous SetDNDOff operation</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> EndSetDNDOff(IAgent agent, IAsyncResult aResult);
        /// <summary>
        /// This method synchronously initiates a set DND on request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> SetDNDOn(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, string correlatorData);
        /// <summary>
        /// This method synchronously initiates a set DND on request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> SetDNDOn(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a set DND on request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// There is no timeout value specified to control the request to OCS.
        /// Completion callback information including the resulting operation state, and objects are returned in IAsyncResault.
        /// Applications must invoke EndSetDNDOn to obtain the envelope that contains the resulting IAgent when the callback notifies that
        /// this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginSetDNDOn(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method asynchronously initiates a set DND on request from the specified agent into the specified queue without
        /// modifying the work mode using the specified communication channel.
        /// The requesting agent will receive a failure exception if the operation is not successfully executed within
        /// the specified timeout. Completion callback information including the resulting operation state, and objects
        /// are returned in IAsyncResault. Applications must invoke EndSetDNDOn to obtain the envelope that contains the
        /// resulting IAgent when the callback notifies that this asynchronous operation has completed.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="channel">the communication channel, usually a server connection</param>
        /// <param name="reasons">the reasons for the request provided as a key-value pair collection</param>
        /// <param name="extensions">an extension data structure parameter for the request that was specified in the request to OCS</param>
        /// <param name="timeOut">the specified timeout for the request to be successfully executed on the OCS</param>
        /// <param name="callBack">the specified application callback delegate which the ESDK SDK will call asynchronously when the operation completes</param>
        /// <param name="context">a user-defined object that will be carried with the operation result and returned by the callback function</param>
        /// <returns>IAsyncResult containing the state and context of the operation</returns>
        IAsyncResult BeginSetDNDOn(IAgent agent, IClientChannel channel, KeyValueCollection reasons, KeyValueCollection extensions, int timeOut, AsyncCallback callBack, object context, string correlatorData);
        /// <summary>
        /// This method synchronously retrieves IAgent results from the IAsyncResault argument, where the FI results has
        /// been returned by a previous SetDNDOn operation.
        /// </summary>
        /// <param name="agent">The requesting agent</param>
        /// <param name="aResult">the result of the previous SetDNDOn operation</param>
        /// <returns>IEnvelope containing the resulting IAgent</returns>
        IEnvelope<IAgent> EndSetDNDOn(IAgent agent, IAsyncResult aResult);
    }
}
