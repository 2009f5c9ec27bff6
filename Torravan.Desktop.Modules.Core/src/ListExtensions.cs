using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.Core
{
    public static class ListExtensions
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Puts the items of the list in a random order, in place (Fisher-Yates).
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            lock (random)
            {
                for (int i = list.Count - 1; i > 0; i--)
                {
                    int j = random.Next(i + 1);
                    T item = list[i];
                    list[i] = list[j];
                    list[j] = item;
                }
            }
        }
    }
}
