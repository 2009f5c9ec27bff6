/*
 * Parses a byte buffer into one message synchronously. A producer reads the bytes and hands them
 * to a packager built on the given factory. The packager's message event stores the result and
 * signals an event that Parse waits on. Because the stored message and the event are shared by
 * every call on an instance, Parse locks while it runs.
 */
using System;
using System.Text;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols.Internal;
using System.Threading;

namespace Torravan.Platform.Commons.Protocols
{
	public class MessageParser
		: AbstractLogEnabled
	{
		private ProtocolMessagePackagerImpl packager;
		private IMessage message = null;
		private AutoResetEvent evt = new AutoResetEvent(false);
		private Encoding encoding = Encoding.Default;
		public MessageParser(IMessageFactory factory) : this(factory, Encoding.Default) { }
		public MessageParser(IMessageFactory factory, Encoding encoding)
		{
			this.encoding = encoding;
			// One packager, with no connection configuration, is reused by every Parse call.
			packager = new ProtocolMessagePackagerImpl(factory, (IConnectionConfiguration)null);
			packager.Message += new EventHandler(pck_Message);
		}

		protected override void OnEnableLogging(ILogger logger)
		{
			base.OnEnableLogging(logger);
			packager.EnableLogging(logger.CreateChildLogger("ProtocolMessagePackagerImpl"));
		}

		private void pck_Message(object sender, EventArgs e)
		{
			// Event args of any other type are ignored.
			MessageEventArgs args = e as MessageEventArgs;
			if (args != null)
			{
				message = args.Message;
				evt.Set();
			}
		}

		public IMessage Parse(byte[] buf)
		{
			return Parse(buf, 0);
		}

		public IMessage Parse(byte[] buf, int pos)
		{
			lock (this)
			{
				// Clearing the last result and signal keeps an earlier call's message from being
				// returned.
				message = null;
				evt.Reset();
				// Parsing starts at offset pos in buf.
				using (CommonMessageProducerImpl messageProducer = new CommonMessageProducerImpl(buf, pos, packager, encoding))
				{
					messageProducer.EnableLogging(Logger.CreateChildLogger("CommonMessageProducerImpl"));

					messageProducer.Parse();
				}

				// Parse raises the packager's message event before it returns, or throws, so this
				// wait ends at once.
				evt.WaitOne();
				return message;
			}
		}
	}
}
