/*
 * Lazily removes from the linked list each node whose value matches the predicate, yielding each
 * removed value in list order; nothing is removed until the result is enumerated.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Generic.Extensions
{
    public static class LinkedListExtensions
    {

        public static IEnumerable<T> Fetch<T>(this LinkedList<T> list, Predicate<T> pred)
        {
            var first = list.First;

            while (first != null)
            {
                // Remove detaches the node, so its successor is read beforehand to keep the walk
                // going.
                var next = first.Next;

                if (pred(first.Value))
                {
                    list.Remove(first);

                    yield return first.Value;
                }

                first = next;
            }

        }
    }
}
