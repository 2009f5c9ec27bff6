/*
 * Holds the disaster-recovery state of one site: flags such as enabled, preferred, current and
 * failed, plus the forward number, pair name, switchover data and a copy of the last media state.
 * The constructor resolves a fresh IMediaState from the container and seeds it as not ready, DND
 * off and active. Clone and RememberLastMediaState copy media state field by field into that owned
 * object rather than keeping the caller's instance.
 */
using Torravan.Desktop.Modules.Core.Model.Agents;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Voice.DisasterRecovery
{
    public class SIPDisasterRecovery : ISIPDisasterRecovery
    {
        private int Stackedcalls;        
        public readonly IUnityContainer container;        
        public bool IsEnabled { get; set; }                                                    
        public bool IsPreferred { get; set; }                                                 
        public bool IsCurrent { get; set; }
        public bool HasFailed { get; set; }
        public IMediaState LastMediaState { get; set; }
        public string PairName { get; set; }
        public string ForwardNumber { get; set; }
        public string SwitchoverReasonCode { get; set; }
        public string SwitchoverAction { get; set; }
        public string Site { get; set; }
        public bool IsUsed { get; set; }
        
        /// <summary>
        /// Backed by a counter: assigning true adds one and assigning false subtracts one, and the
        /// getter is true while the count is above zero. For example, two true assignments followed
        /// by one false leave it true.
        /// </summary>
        public bool HasStackedCall
        {
            get { return Stackedcalls > 0; }
            set
            {
                if (value)
                {
                    Stackedcalls++;
                    return;
                }
                Stackedcalls--;
            }
        }        

        public SIPDisasterRecovery(IUnityContainer container)
        {

            IsEnabled = false;
            IsPreferred = false;
            HasFailed= false;
            this.container = container;
            LastMediaState = container.Resolve<IMediaState>();                        
            LastMediaState.ActionCode = "";
            LastMediaState.DndStatus = DndStatus.DndOff;
            LastMediaState.State = Status.NotReady;
            LastMediaState.IsActive = true;
            SwitchoverReasonCode = null;
            SwitchoverAction = null;
            IsCurrent = false;            
            ForwardNumber = "";
            PairName = "Unknown";    
            Site = "";
        }
        
        /// <summary>
        /// The clone gets its own resolved media state. Because that state starts as NotReady,
        /// RememberLastMediaState copies the source state as it is. The switchover reason and
        /// action, IsUsed and the stacked-call count keep their constructor defaults.
        /// </summary>
        public ISIPDisasterRecovery Clone()
        {
            ISIPDisasterRecovery clone = new SIPDisasterRecovery(container);
            clone.IsCurrent = IsCurrent;
            clone.IsEnabled = IsEnabled; 
            clone.ForwardNumber = ForwardNumber;
            clone.PairName = PairName;
            clone.HasFailed = HasFailed;
            clone.LastMediaState = container.Resolve<IMediaState>();                        
            clone.RememberLastMediaState(LastMediaState);
            clone.Site = Site;
            clone.IsPreferred = IsPreferred;
            return clone;            
        }
        public void RememberLastForward(string fw)
        {
            ForwardNumber = fw;
        }
        public void RememberLastMediaState(IMediaState ms)
        {
            LastMediaState.ActionCode = ms.ActionCode;
            // When the stored state is Busy and the incoming state has zero duration, the stored
            // state becomes NotReadyAfterCallWork instead of the incoming one. Any other
            // combination copies the incoming state.
            if (LastMediaState.State == Status.Busy)
            { // remember not active
                if(ms.StateDuration.Ticks == 0)
                {
                    LastMediaState.State = Status.NotReadyAfterCallWork;
                }
                else
                {
                    LastMediaState.State = ms.State;
                }
            }
            else
            {
                LastMediaState.State = ms.State;
            }
            LastMediaState.DndStatus = ms.DndStatus;
            LastMediaState.IsActive = ms.IsActive;
        }
    }
}
