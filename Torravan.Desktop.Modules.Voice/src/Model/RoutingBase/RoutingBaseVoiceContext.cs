/*
 * Holds an interaction state, a contact id and a follow-up command, built for contact-center
 * MakeCall requests.
 */
using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Desktop.Modules.Voice.Model.RoutingBase
{
    public class RoutingBaseVoiceContext
    {
        public InteractionStateType State { get; set; }
        public String ContactId { get; set; }
        public RoutingBaseVoiceContextCommand Command { get; set; }
    }
}
