/*
 * Signals blinking and alarms to views by publishing GenericViewEvent messages through the event
 * aggregator resolved from the container. Every message targets "ContainerView" with a null
 * TargetId and carries one GenericAction. That action's first parameter is a dictionary holding a
 * Command and the case id. Flash calls publish one message whose Context is the case id; alarm
 * calls publish two, one with Context "ToolbarWorksheet" and one with the case id. A single lock
 * serialises all four methods, so the messages of one call are never interleaved with those of a
 * concurrent call.
 */
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Windows.Views.Interactions.Container.Flash
{
    internal class FlashHelper : IFlashHelper
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator ;
        /// <summary>
        /// Shared by all four methods; it covers both the debug trace and the publishing.
        /// </summary>
        private object lockFlash = new object();

        public FlashHelper(IUnityContainer container, ILogger log, IEventAggregator eventAggregator)
        {
            this.container = container;
            this.eventAggregator = eventAggregator;
            // The injected logger is narrowed to a child logger named "FlashController".
            this.log = log.CreateChildLogger("FlashController");
            this.log.Debug("FlashController()");
        }

        #region IFlashHelper Members

        public void StopFlash(string caseId)
        {
            // Only StopFlash rejects a null or empty case id; the other three methods publish
            // whatever id they get.
            if (string.IsNullOrEmpty(caseId))
            {
                return;
            }

            // Logging and publishing both happen inside the lock, so across threads the debug
            // trace order matches the publish order.
            lock (lockFlash)
            {
                // Trace for Debugging 
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("[Blinking] Stop {0}", caseId);
                }

                // Notify BundleView and StartFlash to work

                this.container.Resolve<IEventAggregator>().
                    GetEvent<GenericViewEvent>().Publish(
                     new GenericEvent
                     {
                         SourceId = null,
                         Target = "ContainerView",
                         TargetId = null,
                         Context = caseId ,
                         Action = new[]
                                {     new GenericAction
                                      {
                                          // Receivers select on this action name, then read the
                                          // dictionary keys Command, UserControl and CaseId.
                                          Action="UserControlBlinking" ,  
                                          Parameters = new object[]
				                                    {
					                                    new Dictionary<string,object>() {
                                                            {"Command" , "StopFlash" } , 
                                                            {"UserControl" , "InteractionBarCaseView"} , 
                                                            { "CaseId", caseId } 
                                                        }
				                                    }
                                      }
                                }
                     });
            }
        }


        /// <summary>
        /// Start flash bundle view entering in consultation
        /// </summary>
        /// <param name="caseId"></param>
        public void StartFlash(string caseId)
        {
            // There is no id check here, so a null id is published as both Context and CaseId.
            lock (lockFlash)
            {
                // Trace for Debugging 
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("[Blinking] Start {0}", caseId);
                }

                // Notify BundleView and StartFlash to work

                this.container.Resolve<IEventAggregator>().
                    GetEvent<GenericViewEvent>().Publish(
                     new GenericEvent
                     {
                         SourceId = null,
                         Target = "ContainerView",
                         TargetId = null,
                         Context = caseId ,
                         Action = new[]
                                {     new GenericAction
                                      {
                                          // The start message names UserControl "All", while the
                                          // stop message names "InteractionBarCaseView", so a
                                          // receiver reacting to both has to accept both values.
                                          Action="UserControlBlinking" ,  
                                          Parameters = new object[]
				                                    {
					                                    new Dictionary<string,object>() {
                                                            {"Command" , "StartFlash" } , 
                                                            {"UserControl" , "All"} , 
                                                            { "CaseId", caseId } 
                                                        }
				                                    }
                                      }
                                }
                     });
            }
        }

        public void StartAlarm(string caseId)
        {
            lock (lockFlash)
            {
                // Trace for Debugging 
                if (log.IsDebugEnabled)
                {
                    // The toolbar message is published first and carries no UserControl key; the
                    // second message repeats the same command with the case id as Context.
                    log.DebugFormat("[Alarm] StartAlarm {0}", caseId);
                }

                // Notify BundleView and StartFlash to work

                this.container.Resolve<IEventAggregator>().
                    GetEvent<GenericViewEvent>().Publish(
                     new GenericEvent
                     {
                         SourceId = null,
                         Target = "ContainerView",
                         TargetId = null,
                         Context = "ToolbarWorksheet",
                         Action = new[]
                                {     new GenericAction
                                      {
                                          // Action "UserControlAlarm" rather than
                                          // "UserControlBlinking", so receivers that test for the
                                          // blinking action name ignore alarm messages.
                                          Action="UserControlAlarm" ,  
                                          Parameters = new object[]
				                                    {
					                                    new Dictionary<string,object>() {
                                                            { "Command" , "StartAlarm" } , 
                                                            { "CaseId", caseId } 
                                                        }
				                                    }
                                      }
                                }
                     });
 
                // Second copy of the alarm, addressed by case id so the case's own views can
                // react.
                this.container.Resolve<IEventAggregator>().
                    GetEvent<GenericViewEvent>().Publish(
                     new GenericEvent
                     {
                         SourceId = null,
                         Target = "ContainerView",
                         TargetId = null,
                         Context = caseId,
                         Action = new[]
                                {     new GenericAction
                                      {
                                          Action="UserControlAlarm" ,  
                                          Parameters = new object[]
				                                    {
					                                    new Dictionary<string,object>() {
                                                            { "Command" , "StartAlarm" } , 
                                                            { "CaseId", caseId } 
                                                        }
				                                    }
                                      }
                                }
                     });

            }
        }

        public void StopAlarm(string caseId)
        {
            // Mirrors StartAlarm with Command "StopAlarm", publishing to the same two contexts in
            // the same order.
            lock (lockFlash)
            {
                // Trace for Debugging 
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("[Alarm] StopAlarm {0}", caseId);
                }

                // Notify BundleView and StartFlash to work

                this.container.Resolve<IEventAggregator>().
                    GetEvent<GenericViewEvent>().Publish(
                     new GenericEvent
                     {
                         SourceId = null,
                         Target = "ContainerView",
                         TargetId = null,
                         Context = "ToolbarWorksheet",
                         Action = new[]
                                {     new GenericAction
                                      {
                                          Action="UserControlAlarm" ,  
                                          Parameters = new object[]
				                                    {
					                                    new Dictionary<string,object>() {
                                                            {"Command" , "StopAlarm" } , 
                                                            { "CaseId", caseId } 
                                                        }
				                                    }
                                      }
                                }
                     });

                this.container.Resolve<IEventAggregator>().
                    GetEvent<GenericViewEvent>().Publish(
                     new GenericEvent
                     {
                         SourceId = null,
                         Target = "ContainerView",
                         TargetId = null,
                         Context = caseId,
                         Action = new[]
                                {     new GenericAction
                                      {
                                          Action="UserControlAlarm" ,  
                                          Parameters = new object[]
				                                    {
					                                    new Dictionary<string,object>() {
                                                            {"Command" , "StopAlarm" } , 
                                                            { "CaseId", caseId } 
                                                        }
				                                    }
                                      }
                                }
                     });

            }
        }
        #endregion
    }
}
