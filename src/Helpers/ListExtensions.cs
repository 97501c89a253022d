/*
 * Shuffles a list in place; every call shares one static Random instance.
 */
using System;
using System.Collections.Generic;

namespace Pelberia.Mobile.Helpers
{
    public static class ListExtensions
    {
        private static readonly Random random = new Random();

        public static void Shuffle<T>(this IList<T> list)
        {
            // Fisher–Yates: it walks from the last index down and swaps each item with a random
            // index from 0 to i inclusive. Lists of 0 or 1 items are left unchanged.
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = random.Next(i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }
    }
}
