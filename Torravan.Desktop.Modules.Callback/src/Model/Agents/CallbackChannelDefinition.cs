/*
 * Declares the web callback as a predefined open-media type. Its identities are the callback media
 * types of IIWCallbackService, resolved from the container on every read, and every identity maps
 * to the same WebCallback task.
 */
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.Callback.Model.Agents
{
    /// <summary>
    /// This class extends OpenMedia register to activate the media
    /// if the agent connected to this media and ready.
    /// </summary>
    class CallbackChannelDefinition : IPredefinedMediaOpenMedia
    {
        private readonly IUnityContainer container;

        public CallbackChannelDefinition(IUnityContainer container)
        {
            this.container = container;
        }

        public string GetTask(string identity)
        {
            return "InteractionWorkspace.WebCallback.canUse";
        }

        #region IPredefinedMediaOpenMedia interface

        IList<string> IPredefinedMediaOpenMedia.Identity
        {
            // ToList hands out a new list, so callers cannot change the service's cached list.
            get { return container.Resolve<IIWCallbackService>().CallbackMediaTypes.ToList(); }
        }

        #endregion
    }
}
