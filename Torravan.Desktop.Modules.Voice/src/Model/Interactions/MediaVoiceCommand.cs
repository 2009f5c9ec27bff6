/*
 * Base class for commands that act on the media channel rather than on one interaction, such as
 * StartIMCommand. Its constructor stores the container and a child logger for subclasses. Unlike
 * InteractionVoiceCommand, it resolves no voice service.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Services;

using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
	class MediaVoiceCommand : IElementOfCommand
	{
		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container"></param>
		public MediaVoiceCommand(IUnityContainer container)
		{
			this.container = container;
			log = container.Resolve<ILogger>();
			log = log.CreateChildLogger("MediaVoiceCommand");
		}
		#endregion

		#region Members to override
		/// <summary>
		/// Name of the command
		/// </summary>
		public virtual string Name { get; set; }

		/// <summary>
		/// Implementation of IElementOfCommand
		/// </summary>
		/// <param name="parameters">Parameters</param>
		/// <param name="progressUpdater">Progress observer</param>
		/// <returns></returns>
		public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			// Returns false when a subclass does not override Execute.
			return false;
		}
		#endregion

		#region Protected members
		protected readonly IUnityContainer container;

		protected ILogger log;
		#endregion
	}
}
