/*
 * A typed list of EventInfo entries built on CollectionBase. FlexTranscript holds one as its
 * EventInfoList, and EventInfoListCodec creates an empty one to fill while decoding. Its typed
 * members cast on read and pass values straight to the inner list.
 */
using System;
using System.Collections;
using System.Text;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.WebMedia.Protocols.FlexChat
{
    public class EventInfoList : CollectionBase
    {
        public EventInfo this[int index]
        {
            get
            {
                // The cast throws if the slot holds something other than an EventInfo.
                return ((EventInfo)(InnerList[index]));
            }
            set
            {
                InnerList[index] = value;
            }
        }

        public int Add(EventInfo value)
        {
            return InnerList.Add(value);
        }

        public int IndexOf(EventInfo value)
        {
            return InnerList.IndexOf(value);
        }

        public void Insert(int index, EventInfo value)
        {
            InnerList.Insert(index, value);
        }

        public void Remove(EventInfo value)
        {
            InnerList.Remove(value);
        }

        public bool Contains(EventInfo value)
        {
            return InnerList.Contains(value);
        }

        /// <summary>
        /// CollectionBase calls this for writes made through its IList interface. The typed members
        /// above write InnerList directly and do not pass through it. The base call rejects null
        /// before the type check runs.
        /// </summary>
        protected override void OnValidate(Object value)
        {
            base.OnValidate(value);
            if (!(value is EventInfo))
                throw new ArgumentException("value must be of type EventInfo.", "value");
        }

        public override string ToString()
        {
            // 4096 is only the starting capacity; the builder grows if the logged list is longer.
            var loggableValue = new StringBuilder(4096);
            ToStringHelper.AppendLogValue(loggableValue, this, 0, false, false);
            return loggableValue.ToString();
        }
    }
}
