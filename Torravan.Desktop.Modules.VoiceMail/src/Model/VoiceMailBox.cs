/*
 * Holds the state of one voice mailbox and raises PropertyChanged when its displayed values
 * change. The constructor copies the initial values and classifies a mailbox named "Personal" as
 * AGENT, DN or NONE by matching its access number against the media's mailbox numbers. It then
 * derives whether the mailbox starts active. UpdateVoiceMailBox refreshes the same fields, but it
 * can return without changing anything, depending on the media state and on that same
 * classification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Voice.Model.Agents;

namespace Torravan.Desktop.Modules.VoiceMail.Model
{
    public class VoiceMailBox
    {
        /// <summary>
        /// Backing delegate for PropertyChanged; only the accessors below change it, and
        /// OnPropertyChanged reads it.
        /// </summary>
        private PropertyChangedEventHandler _propChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe: combines the handler into a snapshot and publishes it with
            // CompareExchange, retrying if another thread changed the field after the snapshot, so
            // no concurrent update is lost.
            add
            {
                PropertyChangedEventHandler originalHandler;
                PropertyChangedEventHandler handler = this._propChanged;
                do
                {
                    originalHandler = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(originalHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this._propChanged, newHandler, originalHandler);
                } while (handler != originalHandler);
            }
            // Same retry loop as add, but with Delegate.Remove; removing a handler that is not
            // subscribed leaves the list unchanged.
            remove
            {
                PropertyChangedEventHandler originalHandler;
                PropertyChangedEventHandler handler = this._propChanged;
                do
                {
                    originalHandler = handler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(originalHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref this._propChanged, newHandler, originalHandler);
                } while (handler != originalHandler);
            }
        }

        PersonalMailboxType _personalType;
        /// <summary>
        /// Unlike the other properties, setting this raises no PropertyChanged.
        /// </summary>
        public PersonalMailboxType PersonalType
        {
            get { return _personalType; }
            set { _personalType = value; }
        }

        bool _isActive;
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Notifies only on a real change, so assigning the current value stays silent; the
                // setters below follow the same rule.
                if (value != _isActive)
                {
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        string _messageAccount;
        public string MessageAccount
        {
            get
            {
                return _messageAccount;
            }
            set
            {
                if (value != _messageAccount)
                {
                    _messageAccount = value;
                    OnPropertyChanged("MessageAccount");
                }
            }
        }


        /// <summary>
        ///  Must be Personal or Group !!
        /// </summary>
        string _groupName;
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                if (value != _groupName)
                {
                    _groupName = value;
                    OnPropertyChanged("GroupName");
                }
            }
        }

        string _accessNumber;
        public string AccessNumber
        {
            get
            {
                return _accessNumber;
            }
            set
            {
                if (value != _accessNumber)
                {
                    _accessNumber = value;
                    OnPropertyChanged("AccessNumber");
                }
            }
        }

        int _unredMessages;
        public int UnredMessages
        {
            get
            {
                return _unredMessages;
            }
            set
            {
                if (value != _unredMessages)
                {
                    _unredMessages = value;
                    OnPropertyChanged("UnredMessages");
                }
            }
        }

        int _oldMessages;
        public int OldMessages
        {
            get
            {
                return _oldMessages;
            }
            set
            {
                if (value != _oldMessages)
                {
                    _oldMessages = value;
                    OnPropertyChanged("OldMessages");
                }
            }
        }

        bool _messageWaiting;
        public bool MessageWaiting
        {
            get
            {
                return _messageWaiting;
            }
            set
            {
                if (value != _messageWaiting)
                {
                    _messageWaiting = value;
                    OnPropertyChanged("MessageWaiting");
                }
            }
        }


        public bool IsPersonalMailBox = false;
        public IMediaVoice media;

        /// <summary>
        /// Assigns through the setters, which raise PropertyChanged, but no handler can be attached
        /// yet during construction.
        /// </summary>
        public VoiceMailBox(IMediaVoice mediaVoice, string messageAccount, string groupName, string accessNumber, bool messageWaiting, int unredMessages, int oldMessages)
        {
            GroupName = groupName;
            AccessNumber = accessNumber;
            UnredMessages = unredMessages;
            MessageWaiting = messageWaiting;
            MessageAccount = messageAccount;
            OldMessages = oldMessages;
            this.media = mediaVoice;

            // The type stays GROUP unless the name is exactly "Personal" (case-sensitive) and
            // media is present.
            PersonalType = PersonalMailboxType.GROUP;

            if (GroupName == "Personal" && media != null)
            {
                PersonalType = PersonalMailboxType.NONE;

                // The agent mailbox is checked first, so when both numbers equal accessNumber,
                // e.g. both "500", the type becomes AGENT.
                if (media.AgentMailBox != null && media.AgentMailBox.Equals(accessNumber))
                {
                    PersonalType = PersonalMailboxType.AGENT;
                }
                else if (media.DNMailBox != null && media.DNMailBox.Equals(accessNumber))
                {
                    PersonalType = PersonalMailboxType.DN;
                }
            }

            // Active only with media whose state is neither NotReady nor NotMonitored; null media
            // gives false without reading MediaState.
            IsActive = mediaVoice != null && mediaVoice.MediaState.State != Status.NotReady && mediaVoice.MediaState.State != Status.NotMonitored;
            // Writes the field directly, so this narrowing raises no event. Because && binds
            // tighter than ||, it keeps IsActive only for AGENT, or for DN when AgentMailBox is
            // null or empty; a GROUP mailbox therefore always starts inactive.
            _isActive &= PersonalType != PersonalMailboxType.NONE
                && (PersonalType == PersonalMailboxType.AGENT
                || PersonalType == PersonalMailboxType.DN && String.IsNullOrEmpty(media.AgentMailBox));
        }

        /// <summary>
        /// isLoginStete lets media that is NotReady or NotMonitored through the first check.
        /// </summary>
        public void UpdateVoiceMailBox(IMediaVoice mediaVoice, bool isLoginStete, string messageAccount, string groupName, string accessNumber, bool messageWaiting, int unredMessages, int oldMessages)
        {
            // && binds tighter than ||, so this returns when mediaVoice is null, or when its state
            // is NotReady or NotMonitored and isLoginStete is false; NotReady with isLoginStete
            // true continues.
            if (mediaVoice == null || (mediaVoice.MediaState.State == Status.NotReady || mediaVoice.MediaState.State == Status.NotMonitored) && !isLoginStete)
            {
                //если переадресация на автоответчик не произошла или DN не мониториться, т.е. произошел выход из фона. то исключить работу с автоответчиком
                return;
            }

            // Classification uses the stored GroupName and stored media, not the new arguments,
            // because media is replaced only further down; accessNumber is the new one.
            if (GroupName == "Personal" && media != null)
            {
                PersonalType = PersonalMailboxType.NONE;

                if (media.AgentMailBox != null && media.AgentMailBox.Equals(accessNumber))
                {
                    PersonalType = PersonalMailboxType.AGENT;
                }
                else if (media.DNMailBox != null && media.DNMailBox.Equals(accessNumber))
                {
                    PersonalType = PersonalMailboxType.DN;
                }

                // если агент ни на DN ни на Agent то тогда не показываем окно автоответчика в любом случае
                if (PersonalType == PersonalMailboxType.NONE
                    || (PersonalType == PersonalMailboxType.DN && !String.IsNullOrEmpty(media.AgentMailBox)))
                {
                    // Returning here keeps every field, IsActive included, at its previous value.
                    return;
                }
            }

            // A null or empty group name keeps the current one; the other values are overwritten
            // as given, even with null.
            if (!String.IsNullOrEmpty(groupName))
            {
                GroupName = groupName;
            }
            AccessNumber = accessNumber;
            UnredMessages = unredMessages;
            MessageWaiting = messageWaiting;
            MessageAccount = messageAccount;
            OldMessages = oldMessages;
            this.media = mediaVoice;

            // Given the early return, reaching this point means the state is ready or isLoginStete
            // is true, so IsActive becomes true and notifies if it was false.
            if (mediaVoice.MediaState.State != Status.NotReady && mediaVoice.MediaState.State != Status.NotMonitored || isLoginStete)
            {
                IsActive = true;
            }
            else
            {
                IsActive = false;
            }
        }

        private void OnPropertyChanged(string propName)
        {
            // The local copy means a handler removed on another thread between the null check and
            // the call cannot leave a null delegate to invoke.
            var hand = _propChanged;
            if (hand != null)
            {
                hand(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
