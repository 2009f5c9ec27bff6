/*
 * A growable character buffer that can append, insert, remove and trim text in place and then
 * build strings from any part of it. _charBuffer holds the text, _length counts the chars in use
 * and _capacity mirrors the array size. Growing is handed to a capacity control chosen in the
 * constructor: the aligned one doubles and rounds sizes, while the limited one grows to exactly
 * what is asked. For inserts the control also opens the gap and adds to _length, so Insert only
 * copies the new text in.
 */
using System;
using System.Globalization;

namespace Torravan.Utils
{
    public sealed class StringBuffer
    {
        public delegate bool CheckSymbolCondition(char c);

        #region Public Constructors
        public StringBuffer()
            : this(64)
        {
        }

        public StringBuffer(int capacity)
            : this(capacity, true)
        {
        }

        /// <summary>
        /// Taken from the delimiter constant at construction; AppendLine uses it to reserve room
        /// for the line break.
        /// </summary>
        private readonly int _delimiterLength = Delimiter.Length;

        public StringBuffer(int capacity, bool reservedGrow)
        {
            _length = 0;
            _capacity = capacity;
            _charBuffer = new char[capacity];

            if (reservedGrow)
            {
                _capacityControl = new AlignedCapacityControl(this);
            }
            else
            {
                _capacityControl = new LimitedCapacityControl(this);
            }
        }

        /// <summary>
        /// Null or empty text gives capacity 64; otherwise the buffer starts exactly full with the
        /// given text.
        /// </summary>
        public StringBuffer(string value) :
            this(!string.IsNullOrEmpty(value) ? value.Length : 64)
        {
            this.Append(value);
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return new string(_charBuffer, 0, _length);
        }

        public string ToString(int startIndex, int length)
        {
            // Out-of-range starts and non-positive lengths give an empty string, and a length that
            // runs past the end is cut. Example: on "abcdef", ToString(4, 10) returns "ef".
            if (startIndex >= _length || length <= 0)
            {
                return string.Empty;
            }

            if (startIndex + length > _length)
            {
                length = _length - startIndex;
            }
            return new string(_charBuffer, startIndex, length);
        }

        public StringBuffer Append(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                int valueLength = value.Length;

                // Growing happens only when the text does not fit; either way the copy then goes
                // straight after the used part.
                if (_capacity < _length + valueLength)
                {
                    _capacityControl.EnsureCapacity(_length + valueLength);
                }

                value.CopyTo(0, _charBuffer, _length, valueLength);
                _length += valueLength;
            }

            return this;
        }

        public StringBuffer AppendLine(string value)
        {
            int valueLength = string.IsNullOrEmpty(value) ? 0 : value.Length;

            // Reserves room for the text and the line break in one step; the control returns at
            // once when capacity already suffices.
            _capacityControl.EnsureCapacity(_length + valueLength + _delimiterLength);

            if (valueLength > 0)
            {
                value.CopyTo(0, _charBuffer, _length, valueLength);
                _length += valueLength;
            }

            Delimiter.CopyTo(0, _charBuffer, _length, _delimiterLength);
            _length += _delimiterLength;

            return this;
        }

        public StringBuffer Insert(int index, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                int valueLength = value.Length;

                // This call shifts the chars from index onward right by valueLength, growing the
                // array if needed, and adds valueLength to _length. The copy below then fills the
                // opened gap.
                _capacityControl.EnsureCapacity(_length + valueLength, index, valueLength);

                value.CopyTo(0, _charBuffer, index, valueLength);
            }

            return this;
        }

        public StringBuffer Insert(int index, string value, int length)
        {
            if (!string.IsNullOrEmpty(value))
            {
                int valueLength = value.Length;

                // Only the first length chars of value are inserted when length is shorter than
                // value.
                if (length < valueLength)
                {
                    valueLength = length;
                }

                _capacityControl.EnsureCapacity(_length + valueLength, index, valueLength);

                value.CopyTo(0, _charBuffer, index, valueLength);
            }

            return this;
        }

        public StringBuffer Clear()
        {
            // Keeps the array and capacity; only the used length is reset.
            _length = 0;
            return this;
        }

        public StringBuffer RemoveExcept(int start, int length)
        {
            // Keeps only the range of length chars from start, drops everything else and moves the
            // kept part to the front. Example: on "abcdef", RemoveExcept(2, 3) leaves "cde"; with
            // a start of 0 no copy is needed and only the length shrinks.
            if (start <= 0)
            {
                start = 0;
            }

            if (start + length >= _length)
            {
                length = _length - start;
            }

            if (length <= 0)
            {
                return this;
            }

            if (start > 0)
            {
                Buffer.BlockCopy(_charBuffer, start * sizeof(char),
                    _charBuffer, 0, length * sizeof(char));
            }

            _length = length;
            return this;
        }

        public int Length
        {
            get { return _length; }
        }

        public int Capacity
        {
            get { return _capacity; }
        }

        public StringBuffer Remove(int index, int length)
        {
            if (length < 0)
            {
                return this;
            }

            if (index < 0)
            {
                index = 0;
            }

            // A range that runs past the end is cut to the end.
            if (index + length > _length)
            {
                length = _length - index;
            }

            if (length != 0)
            {
                // Example: on "abcdef", Remove(1, 2) has a tail of 3, moves "def" to index 1 and
                // leaves "adef" with length 4.
                int tail = _length - (index + length);
                if (tail > 0)
                {
                    Buffer.BlockCopy(_charBuffer, (index + length) * sizeof(char),
                        _charBuffer, index * sizeof(char), tail * sizeof(char));
                }
            }

            _length -= length;
            return this;
        }

        public StringBuffer RemoveLast(int length)
        {

            // Drops chars from the end; removing more than the length empties the buffer instead
            // of going negative.
            _length -= length;

            if (_length < 0)
                _length = 0;

            return this;
        }

        public StringBuffer RemoveLast(int length, CheckSymbolCondition condition)
        {
            // Removes up to length trailing chars and stops at the first one the condition
            // rejects; a null condition removes without checking. Example: on "ab  " with a space
            // test and length 5, both spaces go and "ab" remains.
            while(length-- > 0 && _length > 0)
            {
                // The loop stops once the buffer is empty, so index -1 is never read.
                if (condition != null && !condition(_charBuffer[_length - 1]))
                {
                    break;
                }
                    
                if((_length-=1)==0)
                    break;
            }

            return this;
        }

        public StringBuffer Append(int value)
        {
            // Formats with the invariant culture so the text does not depend on the current
            // culture.
            return this.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        public char this[int index]
        {
            get
            {
                if(index > _length || index < 0)
                {
                    throw new ArgumentException("Index out of range");
                }
                return _charBuffer[index];
            }
        }

        public StringBuffer Append(char value)
        {
            return this.Append(new string(value, 1));
        }
        #endregion

        #region ICapacityControl
        /// <summary>
        /// Both policies implement this. The one-argument form only grows to hold newCapacity
        /// chars; the three-argument form also opens a gap of length chars at index and adds that
        /// length to the used count.
        /// </summary>
        private interface ICapacityControl
        {
            void EnsureCapacity(int newCapacity);

            void EnsureCapacity(int newCapacity, int index, int length);
        }

        #endregion

        #region AbstractCapacityControl
        private abstract class AbstractCapacityControl
        {
            protected readonly StringBuffer StrBuffer;

            protected AbstractCapacityControl(StringBuffer strBuffer)
            {
                StrBuffer = strBuffer;
            }

            /// <summary>
            /// Allocates the larger array, copies the part before index, then copies the rest
            /// shifted right by length and adds length to the used count, leaving a gap for the
            /// caller to fill.
            /// </summary>
            protected void NewBuffer(int newCapacity, int index, int length)
            {
                char[] newStrBuffer = new char[newCapacity];
                Buffer.BlockCopy(StrBuffer._charBuffer, 0, newStrBuffer, 0,
                    index * sizeof(char));
                Buffer.BlockCopy(StrBuffer._charBuffer, index * sizeof(char), newStrBuffer,
                    (index + length) * sizeof(char), (StrBuffer._length - index) * sizeof(char));

                StrBuffer._charBuffer = newStrBuffer;
                StrBuffer._capacity = newCapacity;
                StrBuffer._length += length;
            }

            /// <summary>
            /// Opens the same gap inside the current array when it is already large enough.
            /// </summary>
            protected void NewBuffer(int index, int length)
            {
                Buffer.BlockCopy(StrBuffer._charBuffer, index * sizeof(char), StrBuffer._charBuffer,
                                 (index + length) * sizeof(char), (StrBuffer._length - index) * sizeof(char));

                StrBuffer._length += length;
            }

            /// <summary>
            /// Plain growth: copies the used chars into a new array and leaves the length
            /// unchanged.
            /// </summary>
            protected void NewBuffer(int newCapacity)
            {
                char[] newStrBuffer = new char[newCapacity];
                Buffer.BlockCopy(StrBuffer._charBuffer, 0, newStrBuffer, 0,
                    StrBuffer._length * sizeof(char));

                StrBuffer._charBuffer = newStrBuffer;
                StrBuffer._capacity = newCapacity;
            }
        }
        #endregion

        #region LimitedCapacityControl
        /// <summary>
        /// Grows to exactly the requested size, so once the buffer is full each further append
        /// reallocates.
        /// </summary>
        private class LimitedCapacityControl : AbstractCapacityControl, ICapacityControl
        {
            internal LimitedCapacityControl(StringBuffer strBuffer)
                : base(strBuffer)
            {
            }

            public void EnsureCapacity(int newCapacity, int index, int length)
            {
                // An empty insert changes nothing, so no gap is opened.
                if (length == 0)
                {
                    return;
                }

                if (newCapacity > StrBuffer._capacity)
                {
                    NewBuffer(newCapacity, index, length);
                }
                else
                {
                    NewBuffer(index, length);
                }
            }
            public void EnsureCapacity(int newCapacity)
            {
                if (StrBuffer._capacity >= newCapacity)
                {
                    return;
                }
                NewBuffer(newCapacity);
            }
        }
        #endregion

        #region AlignedCapacityControl
        private class AlignedCapacityControl : AbstractCapacityControl, ICapacityControl
        {
            /// <summary>
            /// Shifting by 12 rounds sizes to multiples of 4096 chars.
            /// </summary>
            private const int AlignData = 12;
            private const int DeltaCapacity = 4096;

            internal AlignedCapacityControl(StringBuffer strBuffer)
                : base(strBuffer)
            {
            }

            public void EnsureCapacity(int newCapacity, int index, int length)
            {
                if (length == 0)
                {
                    return;
                }
                // Sizes the array the same way as the one-argument form below, then opens the gap
                // while copying into the new array.
                if (StrBuffer._capacity < newCapacity)
                {
                    int buffersize = StrBuffer._capacity;
                    while (buffersize <= newCapacity)
                    {
                        buffersize <<= 1;
                    }
                    if (buffersize - newCapacity > DeltaCapacity << 1)
                    {
                        buffersize = (((newCapacity + DeltaCapacity) >> AlignData) + 1) << AlignData;
                    }
                    if (buffersize != StrBuffer._capacity)
                    {
                        NewBuffer(buffersize, index, length);
                    }
                }
                else
                {
                    NewBuffer(index, length);
                }
            }

            public void EnsureCapacity(int newCapacity)
            {
                if (StrBuffer._capacity >= newCapacity)
                {
                    return;
                }
                int buffersize = StrBuffer._capacity;
                // Doubling goes on until the size is strictly greater than the request. If that
                // overshoots by more than 8192 chars, the size becomes the next multiple of 4096
                // above the request plus 4096. Example: capacity 64 and request 20000 double to
                // 32768, which overshoots by 12768, so ((24096 >> 12) + 1) << 12 gives 24576.
                while (buffersize <= newCapacity)
                {
                    buffersize <<= 1;
                }
                if (buffersize - newCapacity > DeltaCapacity << 1)
                {
                    buffersize = (((newCapacity + DeltaCapacity) >> AlignData) + 1) << AlignData;
                }

                NewBuffer(buffersize);
            }
        }
        #endregion

        #region Private Constants
        private const string Delimiter = "\r\n";
        #endregion

        #region Private Fields
        private char[] _charBuffer;
        private int _length;
        private int _capacity;
        private readonly ICapacityControl _capacityControl;
        #endregion
    }
}
