/*
 * Declares the contract of a callback service: an Initialize and Release lifecycle, registering
 * and unregistering an agent's place on a multimedia client channel, and the list of media type
 * names it treats as callbacks.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Desktop.Modules.Core;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Modules.OpenMedia.Model;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Enterprise.Services;

namespace Torravan.Desktop.Modules.Callback
{
  public interface IIWCallbackService
  {
    void Initialize();

    /// <summary>
    /// Counterpart of Initialize.
    /// </summary>
    void Release();

    /// <summary>
    /// Register an agent at for the callback MCR
    /// </summary>
    void RegisterMultimedia(IClientChannel multimediaChannel, Enterprise.Model.Device.IDevice place);
    /// <summary>
    /// Unregister an agent at for the callback MCR
    /// </summary>
    void UnregisterMultimedia(IClientChannel multimediaChannel, Enterprise.Model.Device.IDevice place);
    /// <summary>
    /// Names of the media types handled as callbacks; the interface exposes only a getter for this
    /// list.
    /// </summary>
    System.Collections.Generic.IList<string> CallbackMediaTypes{get;}
  }
}
