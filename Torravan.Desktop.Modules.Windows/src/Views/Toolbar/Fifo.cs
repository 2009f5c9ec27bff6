/*
 * Keeps a bounded history of the most recent sizes, dropping the oldest, and reports whether the
 * newest size has already appeared a given number of times among the older ones.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    internal class Fifo
    {
        protected int deep;
        protected List<Size> _FIFO;

        public Fifo(int deep)
        {
            _FIFO = new List<Size>();
            this.deep = deep;
        }

        public void Push(Size size)
        {
            _FIFO.Add(size);
            // Any entries beyond the depth are trimmed from the front, so the list always ends
            // with the newest size.
            while (deep < _FIFO.Count)
            {
                _FIFO.RemoveAt(0);
            }
        }

        /// <summary>
        /// With the sizes A, B, A, B, A and nbFound 2, the scan backwards counts two earlier A
        /// entries and returns A boxed as object; without enough matches it returns null.
        /// </summary>
        public object AlreadyLoop(int nbFound)
        {
            int pondera = 0;
            if (_FIFO.Count > 1)
            {
                Size size = _FIFO[_FIFO.Count - 1];
                for (int index = _FIFO.Count - 2; index >= 0; index--)
                {
                    Size sz = _FIFO[index];
                    if (sz.Width == size.Width && sz.Height == size.Height)
                        pondera++;
                    if (pondera >= nbFound)
                        return size;
                }
            }
            return null;
        }
    }
}
