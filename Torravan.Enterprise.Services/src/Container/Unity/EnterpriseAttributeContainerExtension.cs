/*
 * Unity container extension that, once added, puts the UID strategy and four callback-attribute
 * build strategies in the post-initialization stage and sets a default creation-parameter policy
 * holding the container.
 */
using System;
using Torravan.Enterprise.Framework.Container.Unity;
using Microsoft.Practices.ObjectBuilder2;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.ObjectBuilder;

namespace Torravan.Enterprise.Services.Container.Unity
{
    /// <summary>
    /// Container extension adding the attribute driven build strategies of the services
    /// </summary>
    [Serializable]
    public class EnterpriseAttributeContainerExtension : UnityContainerExtension
    {
        protected override void Initialize()
        {
            Context.Strategies.AddNew<UidAttributeStrategy>(UnityBuildStage.PostInitialization);
            // The policy object carries the container as its one creation parameter and is the
            // default for any build without a more specific ICreationParametersPolicy.
            Context.Policies.SetDefault<ICreationParametersPolicy>(new CreationParameterPolicy(new object[] { Context.Container }));
            Context.Strategies.AddNew<AgentCallbackAttributeStrategy>(UnityBuildStage.PostInitialization);
            Context.Strategies.AddNew<InteractionCallbackAttributeStrategy>(UnityBuildStage.PostInitialization);
            Context.Strategies.AddNew<DeviceCallbackAttributeStrategy>(UnityBuildStage.PostInitialization);
            Context.Strategies.AddNew<SupervisorCallbackAttributeStrategy>(UnityBuildStage.PostInitialization);
        }
    }
}
