#region Header

// File description: Contains the class to make a list of SmsMessage

#endregion

#region Using Directives

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Torravan.Platform.Commons.Logging;

#endregion

namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    /// <summary>
    /// Command on Elements - IN: ElementType - OUT: ISmsMessage
    /// parameters: InteractionsUCS: IList&lt;IDictionary&lt;string,object&gt;&gt;|
    ///				SmsMessages: System.Collections.ArrayList (collection contains Torravan.Desktop.Modules.Contacts.Decoder.Sms.ISmsMessage , output parameter
    /// </summary>
    [Torravan.Desktop.Infrastructure.Commands.ElementOfCommand(parameters = "InteractionsUCS: IList<IDictionary<string,object>>|\r\n\t\t\t\tSmsMessages: System.Collections.ArrayList (collection contains Torravan.Desktop.Modules.Contacts.Decoder.Sms.ISmsMessage , output parameter")]
    class SmsDecoderCommand : IElementOfCommand
    {
        #region Members

        // unity container
        protected readonly IUnityContainer container;

        // the logger
        protected ILogger log;

        //Contact history
        protected readonly IContactHistoric contactHistory;
        #endregion 

        #region Constructor - Destructor

        /// <summary>
        /// Create a new instance of SmsDecoderCommand
        /// </summary>
        public SmsDecoderCommand(IUnityContainer container, IContactHistoric contactHistory)
        {
            // the container
            this.container = container;

            //the Logger
            log = container.Resolve<ILogger>();

            this.contactHistory = contactHistory;

            // log with Sms as prefix
            log = log.CreateChildLogger("SmsDecoderCommand");
        }

        #endregion

        #region Methods IElementOfCommand Members

        /// <summary>
        /// Name
        /// </summary>
        public virtual string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Executes the command defined by this interface.
        /// </summary>
        /// <param name="parameters">Parameters of the command.</param>
        public virtual bool Execute(
            IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {

            // When InteractionsUCS is not an IList of dictionaries, the cast gives null and the
            // output is an empty list.
            IList<IDictionary<string, object>> interactions = parameters.TryGetValue(@"InteractionsUCS") as IList<IDictionary<string, object>>;


            // SmsMessages is always written, even when empty, so the caller always finds an
            // ArrayList under that key.
            ArrayList smsMessages = new ArrayList();

            if (interactions != null)
            {
                ISmsDecoder smsDecoder = container.Resolve<ISmsDecoder>();
                //Foreach of interaction    
                foreach (var interactionData in interactions)
                {
                    //Select from the message
                    var interactionMessages = smsDecoder.Decode(interactionData);
                    // A null result, from an unrecognised media type, and an empty result are both
                    // skipped. The messages stay in interaction order, and within each interaction
                    // in decoded order.
                    if (interactionMessages != null &&
                        interactionMessages.Count > 0)
                    {
                        var messageArray = interactionMessages.ToArray<ISmsMessage>();
                        smsMessages.AddRange(messageArray);
                    }
                }
            }

            parameters[@"SmsMessages"] = smsMessages;

            // This always returns false once the output is written.
            return false;
        }

        #endregion
    }
}
