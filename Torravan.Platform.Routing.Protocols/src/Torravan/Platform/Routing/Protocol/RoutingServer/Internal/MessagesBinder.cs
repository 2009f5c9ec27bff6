/*
 * Translates between client-side routing requests and events and the nested key-value command
 * structures the routing server exchanges. Outbound, ToServer(IMessage) gives referenceable
 * requests a reference, picks a builder by request type, fills a skeleton from
 * PrepareCommandMessage or PrepareCommandCtlMessage, and copies the reference onto the result. A
 * strategy load may expand into several chunked requests. Inbound, FromServer(IMessage) unpacks
 * EventInfo results into acknowledgement, progress or error events and carries the reference
 * across. One OperationContextCodec encodes outbound contexts and decodes inbound ones.
 */
using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Routing.Protocols.RoutingServer.Events;
using Torravan.Platform.Routing.Protocols.RoutingServer.Requests;
using System;
using System.Collections.Generic;
using System.IO;

namespace Torravan.Platform.Routing.Protocol.RoutingServer.Internal
{
	public class MessagesBinder : AbstractLogEnabled
	{
		/// <summary>
		/// Supplies references for outbound requests that arrive without one.
		/// </summary>
		private readonly IReferenceBuilder refBuilder;
		/// <summary>
		/// Shared by the request builders, which encode Context, and by the event conversion, which
		/// decodes it.
		/// </summary>
		private OperationContextCodec operationContextCodec;


		public MessagesBinder(IReferenceBuilder referenceBuilder)
		{
			refBuilder = referenceBuilder;
			operationContextCodec = new OperationContextCodec();
		}

		/// <summary>
		/// Converts Requests to the server.
		/// </summary>
		public List<IMessage> ToServer(IMessage message)
		{
			if (message == null)
				throw new ProtocolException("Can't send null messages to server");

			List<IMessage> result = new List<IMessage>();

			IMessage singleRequest = null;
			object refId = null;

			if (message is IReferenceable)
			{
				// A reference created here is also written back onto the caller's message, so the
				// caller can match replies carrying the same reference.
				refId = ((IReferenceable)message).RetrieveReference();

				if (refId == null)
				{
					refId = refBuilder.CreateReference();
					((IReferenceable)message).UpdateReference(refId);
				}
			}

			if (message is RequestExecuteStrategy)
			{
				singleRequest = ToServer((RequestExecuteStrategy)message, refId);
			}
			else if (message is RequestFindTarget)
			{
				singleRequest = ToServer((RequestFindTarget)message, refId);
			}
			else if (message is RequestGetStatistic)
			{
				singleRequest = ToServer((RequestGetStatistic)message, refId);
			}
			else if (message is RequestCancelExecution)
			{
				singleRequest = ToServer((RequestCancelExecution)message, refId);
			}
			else if (message is RequestQueryExecution)
			{
				singleRequest = ToServer((RequestQueryExecution)message, refId);
			}
			else if (message is RequestLoadStrategy)
			{
				// Strategy loads produce a whole list, so they replace result directly and leave
				// singleRequest null.
				result = ToServer((RequestLoadStrategy)message, refId);
			}
			else if (message.Id > 0 && message.Id < 10000)
			{
				singleRequest = message;
			} else {
                throw new ProtocolException("Message '" + message.Name + "' is not supported.");
            }

            // Builders such as RequestExecute.Create produce new messages, so the reference must
            // be copied onto them here.
            if (refId != null && singleRequest is IReferenceable)
			{
				((IReferenceable)singleRequest).UpdateReference(refId);
			}
            if (singleRequest != null)
			    result.Add(singleRequest);

			return result;
		}

		/// <summary>
		/// Converts Events from the server.
		/// </summary>
		public IMessage FromServer(IMessage message)
		{
			IMessage result = null;
			object refId = null;

			if (message is IReferenceable)
			{
				refId = ((IReferenceable)message).RetrieveReference();
			}

			// Only EventInfo is converted; any other message, or an EventInfo whose result is not
			// recognised, is returned unchanged at the end.
			if (message is EventInfo)
			{
				result = FromServer((EventInfo)message, refId);
			}

			if (refId != null && result is IReferenceable)
				((IReferenceable)result).UpdateReference(refId);

			if (result != null)
				return result;
			return message;
		}


		protected IMessage FromServer(EventInfo msgInfo, object refId)
		{
			// The result may hold an R_MSG section, for strategy commands, or an R_CTL_MSG
			// section, for Abort/Query control commands. The two are checked in that order.
			var rslt = msgInfo.Contains("Result") ? msgInfo.Result : null;
			if (rslt != null)
			{
				KeyValueCollection rmsg = rslt.GetAsKeyValueCollection("R_MSG");
				if (rmsg!=null)
				{
					string rtype = rmsg.GetAsString("R_TYPE");
					KeyValueCollection rbody = rmsg.GetAsKeyValueCollection("R_BODY");
                    // A missing body becomes an empty collection, so the Result and Context
                    // lookups below run against it instead of a null body.
                    if (rbody == null)
                        rbody = new KeyValueCollection();
					if ("OK".Equals(rtype))
					{
						EventExecutionAck evt = EventExecutionAck.Create();
						evt.Result = rbody.GetAsKeyValueCollection("Result");
						try
						{
							Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext context = (Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext)operationContextCodec.DecodeFromConnection(
									rbody.GetAsKeyValueCollection("Context"), null);
							if (context != null)
								evt.Context = context;
						}
						catch (PlatformException e)
						{
							Logger.Error("Unexpected internal protocol exception", e);
						}
						return evt;
					}

					if ("Trying".Equals(rtype))
					{
						return EventExecutionInProgress.Create();
					}

					if ("Error".Equals(rtype))
					{
						EventExecutionError evt = EventExecutionError.Create();
						evt.Result = rbody.GetAsKeyValueCollection("Result");
						try
						{
							Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext context = 
								(Torravan.Platform.Routing.Protocols.RoutingServer.OperationContext)operationContextCodec.DecodeFromConnection(
									rbody.GetAsKeyValueCollection("Context"), null);
							if (context != null)
								evt.Context = context;
						}
						catch (PlatformException e)
						{
							Logger.Error("Unexpected internal protocol exception", e);
						}
						return evt;
					}

					// An unknown R_MSG type does not return; control falls through to the
					// R_CTL_MSG check and may end in null.
					Logger.Warn("Unknown R-COMMAND type: " + rtype + " in:\n" + msgInfo);
				}

				KeyValueCollection rctlmsg = rslt.GetAsKeyValueCollection("R_CTL_MSG");
				if (rctlmsg!=null)
				{
					string rtype = rctlmsg.GetAsString("R_TYPE");

					if ("OK".Equals(rtype))
					{
						EventExecutionAck evt = EventExecutionAck.Create();
						// R_CTL_REF echoes the execution id the control request named, as set by
						// PrepareCommandCtlMessage.
						evt.ExecutionId = rctlmsg.GetAsInt("R_CTL_REF");
						return evt;
					}

					if ("Error".Equals(rtype))
					{
						EventExecutionError evt = EventExecutionError.Create();
						evt.ExecutionId = rctlmsg.GetAsInt("R_CTL_REF");
						return evt;
					}

					Logger.Warn("Unknown R-CTL-COMMAND type: " + rtype + " in:\n" + msgInfo);
				}
			}

			return null;
		}

		protected IMessage ToServer(RequestExecuteStrategy rq, object refId)
		{
			var cmd = PrepareCommandMessage(refId, "RunStrategy");
			KeyValueCollection parameters = GetParameters(cmd);

			if (rq.Contains("Strategy"))
				parameters.Add("Strategy", rq.Strategy);

			KeyValueCollection envelope = GetEnvelope(cmd);
			if (rq.Contains("Tenant"))
				envelope.Add("CustomerID", rq.Tenant);

			if (rq.Contains("Context"))
			{
				try
				{
					envelope.Add("Context",
							(KeyValueCollection)operationContextCodec.EncodeForConnection(
									rq.Context, null, null, null));
				}
				catch (PlatformException e)
				{
					// Unlike inbound decoding, an encoding failure is not logged and skipped; it
					// aborts the request with a ProtocolException.
					throw new ProtocolException("Exception encoding 'Context' property value", e);
				}
			}

			return RequestExecute.Create(cmd);
		}

		protected IMessage ToServer(RequestFindTarget rq, object refId)
		{
			var cmd = PrepareCommandMessage(refId, "GetTarget");
			KeyValueCollection envelope = GetEnvelope(cmd);
			if (rq.Contains("Tenant"))
				envelope.Add("CustomerID", rq.Tenant);

			//add an empty 'Extensions' section
			KeyValueCollection ctx = new KeyValueCollection();
			KeyValueCollection exts = new KeyValueCollection();

			KeyValueCollection parameters = GetParameters(cmd);
			// Context with an empty Extensions section is always sent, even when the request sets
			// no other properties.
			envelope.Add("Context", ctx);
			ctx.Add("Extensions", exts);

			if (rq.Contains("Targets"))
				parameters.Add("TargetList", rq.Targets);
			if (rq.Contains("Timeout"))
				parameters.Add("WaitTime", rq.Timeout);
			if (rq.Contains("Statistic"))
				parameters.Add("Statistic", rq.Statistic);
			// The StatisticUsage enum travels as its integer value under the key Criteria.
			if (rq.Contains("StatisticUsage"))
				parameters.Add("Criteria", (int)rq.StatisticUsage);
			if (rq.Contains("VirtualQueue"))
				parameters.Add("VirtualQueue", rq.VirtualQueue);
			if (rq.Contains("Priority"))
				parameters.Add("Priority", rq.Priority);

			return RequestExecute.Create(cmd);
		}

		protected IMessage ToServer(RequestGetStatistic rq, object refId)
		{
			var cmd = PrepareCommandMessage(refId, "GetStatistics");
			KeyValueCollection envelope = GetEnvelope(cmd);
			KeyValueCollection parameters = GetParameters(cmd);

			// These checks run after the command skeleton is built, so a failing request throws
			// without anything being sent.
			if (string.IsNullOrEmpty(rq.Tenant))
				throw new ProtocolException("'Tenant' attribute can't be empty");
			if (string.IsNullOrEmpty(rq.Targets))
				throw new ProtocolException("'Targets' attribute can't be empty");
			if (string.IsNullOrEmpty(rq.Statistic))
				throw new ProtocolException("'Statistic' attribute can't be empty");

			envelope.Add("CustomerID", rq.Tenant);
			parameters.Add("TargetList", rq.Targets);
			parameters.Add("Statistic", rq.Statistic);

			return RequestExecute.Create(cmd);
		}

		protected IMessage ToServer(RequestCancelExecution rq, object refId)
		{
			if (!rq.Contains("ExecutionId"))
				throw new ProtocolException("Required property 'ExecutionId' is not set");
			// Control commands name the earlier execution by its id rather than carrying a method
			// body.
			var cmd = PrepareCommandCtlMessage(refId, "Abort", rq.ExecutionId);
			return RequestExecute.Create(cmd);
		}

		protected IMessage ToServer(RequestQueryExecution rq, object refId)
		{
			if (!rq.Contains("ExecutionId"))
				throw new ProtocolException("Required property 'ExecutionId' is not set");
			var cmd = PrepareCommandCtlMessage(refId, "Query", rq.ExecutionId);
			return RequestExecute.Create(cmd);
		}

		

		protected List<IMessage> ToServer(RequestLoadStrategy rq, object refId)
		{
			List<IMessage> result = new List<IMessage>();

			string path = rq.Path;
			string strategy = rq.Contains("Strategy") ? rq.Strategy : null;
			// A missing or empty Strategy means the script is read from the file named by Path. A
			// non-empty Strategy sends the original request as its only element.
			if (strategy == null || strategy.Equals(""))
			{
				strategy = FileToBuffer(ExtractStrategyName(path));

				const int maxBlockSize = 8000;
				string partStrategy = "";
				int sLen = strategy.Length;
				// The loop runs to i == sLen so the last partial chunk is flushed. For a
				// 20000-char file, chunks are 8000, 8000 and 4000 chars; the first two get the
				// TO_BE_CONTINUED suffix. An empty file still yields one request with an empty
				// Strategy.
				for (int i = 0; i <= sLen; i++)
				{
					if (partStrategy.Length < maxBlockSize && i < sLen)
					{
						partStrategy = partStrategy + strategy[i];
						continue;
					}
					
					// Only the final chunk lacks the marker, which tells the receiver more parts
					// follow.
					if (i != sLen)
					{
						partStrategy += "TO_BE_CONTINUED";
					}

					RequestLoadStrategy partRq = RequestLoadStrategy.Create();
					partRq.TServer = rq.TServer;
					partRq.RoutingPoint = rq.RoutingPoint;
					partRq.Path = path;
					partRq.Strategy = partStrategy;
					if (refId != null && partRq is IReferenceable)
					{
						((IReferenceable)partRq).UpdateReference(refId);
					}
					result.Add(partRq);

					partStrategy = "";

					if (i == sLen)
					{
						break;
					}

					// The character at i triggered the flush without being appended, so i is
					// stepped back and it starts the next chunk after the loop's i++.
					i = i-1;
				}
			} else
			{
				result.Add(rq);
			}

			return result;
		}

		/// <summary>
		/// Reads a file to constructed string
		/// </summary>
		private string FileToBuffer(string filename)
		{
            try
            {
                using (var sr = new StreamReader(filename))
                {
                    string st = sr.ReadToEnd();
                    // Carriage returns are stripped, so CRLF line endings become LF and count
                    // toward chunk size as one character.
                    return st.Replace("\r", "");
                }
            }
            catch (Exception e)
            {
                // Any read failure, such as a missing file or a null name, is rethrown as a
                // ProtocolException naming the file.
                throw new ProtocolException(
                        "Exception reading file \"" + filename + "\"", e);
            }
		}


		/// <summary>
		/// Extracts the name of the strategy from the 'path', deletes delimiter chars.
		/// </summary>
		private string ExtractStrategyName(string clientStr)
		{
			// For a path starting with '*', everything up to the last '*' is dropped:
			// "*abc*route.txt" becomes "route.txt" and "*route.txt" becomes "route.txt". Other
			// paths are returned as given.
			if (clientStr == null || !clientStr.StartsWith("*"))
			{
				return clientStr;
			}

			int lastStar = clientStr.LastIndexOf("*");
			if (lastStar >= 0)
			{
				return clientStr.Substring(lastStar + 1);
			}

			return clientStr;
		}


		/// <summary>
		/// Returns R_BODY of a command built by PrepareCommandMessage; it is not meant for control
		/// commands, which have no R_MSG.
		/// </summary>
		private KeyValueCollection GetEnvelope(KeyValueCollection cmd)
		{
			KeyValueCollection rmsg = cmd.GetAsKeyValueCollection("R_MSG");
            return rmsg.GetAsKeyValueCollection("R_BODY");
		}

		private KeyValueCollection GetParameters(KeyValueCollection cmd)
		{
			KeyValueCollection envelope = GetEnvelope(cmd);
			KeyValueCollection method = envelope.GetAsKeyValueCollection("Method");
			return method.GetAsKeyValueCollection("Params");
		}

		/// <summary>
		/// Builds {R_MSG: {R_TYPE: "Request", R_REF, R_BODY: {Method: {Name, Params: {}}}}}. R_REF
		/// is added only when a reference exists, and the reference must be a boxed int or the cast
		/// throws.
		/// </summary>
		private KeyValueCollection PrepareCommandMessage(object refId, string method)
		{
			KeyValueCollection result = new KeyValueCollection();
			KeyValueCollection rmsg = new KeyValueCollection();
			result.Add("R_MSG", rmsg);
			rmsg.Add("R_TYPE", ("Request"));
			if (refId != null)
				rmsg.Add("R_REF", (int)refId);
			KeyValueCollection r_body = new KeyValueCollection();
			KeyValueCollection envelope = new KeyValueCollection();
			r_body.Add("Method", envelope);
			envelope.Add("Name", method);
			envelope.Add("Params", new KeyValueCollection());
			rmsg.Add("R_BODY", r_body);
			return result;
		}

		/// <summary>
		/// Builds {R_CTL_MSG: {R_TYPE: "Request", R_REF, R_CTL_CMD, R_CTL_REF}}, where R_CTL_REF
		/// holds the execution id the control command targets.
		/// </summary>
		private KeyValueCollection PrepareCommandCtlMessage(object refId, string method, int prevReqRefID)
		{
			KeyValueCollection result = new KeyValueCollection();
			KeyValueCollection rmsg = new KeyValueCollection();
			result.Add("R_CTL_MSG", rmsg);
			rmsg.Add("R_TYPE", ("Request"));
			if (refId != null)
				rmsg.Add("R_REF", (int)refId);
			if (method != null)
				rmsg.Add("R_CTL_CMD", method);
			rmsg.Add("R_CTL_REF", prevReqRefID);
			return result;
		}
	}
}
