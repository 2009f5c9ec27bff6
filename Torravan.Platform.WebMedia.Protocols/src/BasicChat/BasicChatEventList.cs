/*
 * Holds the events of a basic chat session in one ordered list that accepts five types:
 * MessageInfo, NewPartyInfo, PartyLeftInfo, ReenterInfo and NoticeInfo. Typed overloads add,
 * insert, find and remove each kind, and the GetAs methods read an entry back as one kind, so a
 * reader tries each kind it expects against an entry. All members work on the inherited
 * CollectionBase InnerList, and ToString renders the whole list through ToStringHelper for
 * logging.
 */
using System;
using System.Collections;
using System.Text;

using Torravan.Platform.WebMedia.Protocols.BasicChat;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.BasicChat
{
    public class BasicChatEventList : CollectionBase
    {		
        /// <summary>
        /// Returns null rather than throwing when the entry at index is of another kind; for
        /// example GetAsNoticeInfo on a MessageInfo entry gives null, while an index outside 0 to
        /// Count-1 throws from the underlying list.
        /// </summary>
        public MessageInfo GetAsMessageInfo(int index)
        {
            object obj = this.InnerList[index];
            return obj as MessageInfo;
        }
				
        public NewPartyInfo GetAsNewPartyInfo(int index)
        {
            object obj = this.InnerList[index];
            return obj as NewPartyInfo;
        }
				
        public PartyLeftInfo GetAsPartyLeftInfo(int index)
        {
            object obj = this.InnerList[index];
            return obj as PartyLeftInfo;
        }
				
        public ReenterInfo GetAsReenterInfo(int index)
        {
            object obj = this.InnerList[index];
            return obj as ReenterInfo;
        }
				
        public NoticeInfo GetAsNoticeInfo(int index)
        {
            object obj = this.InnerList[index];
            return obj as NoticeInfo;
        }
				
        /// <summary>
        /// The setter takes any object and writes InnerList directly, so the type check in
        /// OnValidate does not run for it.
        /// </summary>
        public object this[int index]
        {
            get { return this.InnerList[index]; }
            set { this.InnerList[index] = value; }
        }

        /// <summary>
        /// Returns the index the event was stored at, which equals the Count before the call.
        /// </summary>
        public int Add(MessageInfo value)
        {
            return this.InnerList.Add(value);
        }
        public int Add(NewPartyInfo value)
        {
            return this.InnerList.Add(value);
        }
        public int Add(PartyLeftInfo value)
        {
            return this.InnerList.Add(value);
        }
        public int Add(ReenterInfo value)
        {
            return this.InnerList.Add(value);
        }
        public int Add(NoticeInfo value)
        {
            return this.InnerList.Add(value);
        }

        /// <summary>
        /// Lookup uses the events' Equals, so it finds the first entry equal to value and gives -1
        /// when there is none.
        /// </summary>
        public int IndexOf(MessageInfo value)
        {
            return this.InnerList.IndexOf(value);
        }
        public int IndexOf(NewPartyInfo value)
        {
            return this.InnerList.IndexOf(value);
        }
        public int IndexOf(PartyLeftInfo value)
        {
            return this.InnerList.IndexOf(value);
        }
        public int IndexOf(ReenterInfo value)
        {
            return this.InnerList.IndexOf(value);
        }
        public int IndexOf(NoticeInfo value)
        {
            return this.InnerList.IndexOf(value);
        }

        /// <summary>
        /// index may equal Count to append; a larger or negative index throws from the underlying
        /// list.
        /// </summary>
        public void Insert(int index, MessageInfo value)
        {
            this.InnerList.Insert(index, value);
        }
        public void Insert(int index, NewPartyInfo value)
        {
            this.InnerList.Insert(index, value);
        }
        public void Insert(int index, PartyLeftInfo value)
        {
            this.InnerList.Insert(index, value);
        }
        public void Insert(int index, ReenterInfo value)
        {
            this.InnerList.Insert(index, value);
        }
        public void Insert(int index, NoticeInfo value)
        {
            this.InnerList.Insert(index, value);
        }

        /// <summary>
        /// Removes only the first equal entry and does nothing when value is not present.
        /// </summary>
        public void Remove(MessageInfo value)
        {
            this.InnerList.Remove(value);
        }
        public void Remove(NewPartyInfo value)
        {
            this.InnerList.Remove(value);
        }
        public void Remove(PartyLeftInfo value)
        {
            this.InnerList.Remove(value);
        }
        public void Remove(ReenterInfo value)
        {
            this.InnerList.Remove(value);
        }
        public void Remove(NoticeInfo value)
        {
            this.InnerList.Remove(value);
        }

        public bool Contains(MessageInfo value)
        {
            return this.InnerList.Contains(value);
        } 
        public bool Contains(NewPartyInfo value)
        {
            return this.InnerList.Contains(value);
        } 
        public bool Contains(PartyLeftInfo value)
        {
            return this.InnerList.Contains(value);
        } 
        public bool Contains(ReenterInfo value)
        {
            return this.InnerList.Contains(value);
        } 
        public bool Contains(NoticeInfo value)
        {
            return this.InnerList.Contains(value);
        } 

        /// <summary>
        /// CollectionBase calls this for values passed through its IList interface, not for the
        /// InnerList calls above; the base call rejects null, and a value of any type outside the
        /// five fails with ArgumentException.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            base.OnValidate(value);
            if(value is MessageInfo || value is NewPartyInfo
                || value is PartyLeftInfo || value is ReenterInfo
                || value is NoticeInfo) {
            return;
            }
            throw new ArgumentException("value must be of type BasicChatEvent.", "value");
        }

        public override String ToString()
        {
            // Starts at indent 0 with both helper flags false.
            StringBuilder buf=new StringBuilder(4096);
            ToStringHelper.AppendLogValue(buf, this, 0, false, false);
            return buf.ToString();
        }
    }
}
