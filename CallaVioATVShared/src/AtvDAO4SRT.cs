/*
 * Edits an AtvBlock4SRT's cue array in place: it sorts by start time, appends, removes by position
 * and clears. Add and Remove replace block.items with a new array. Add does not keep time order,
 * so Sort must run before encoding whenever cues must appear in start order.
 */
using System;
using System.Collections.Generic;

namespace CallaVio.ATV.Shared
{
    public class AtvDAO4SRT
    {
        /// <summary>
        /// Compares cues by start alone. Because Array.Sort is unstable, cues with equal starts may
        /// end up in either order.
        /// </summary>
        public class NodeComparer : IComparer<AtvSRTNode>
        {
            public int Compare(AtvSRTNode _left, AtvSRTNode _right)
            {
                return _left.start.CompareTo(_right.start);
            }
        }

        public AtvBlock4SRT block;

        public AtvDAO4SRT(AtvBlock4SRT _block)
        {
            this.block = _block;
        }

        public void Sort()
        {
            if (block != null) {
                Array.Sort<AtvSRTNode>(block.items, new NodeComparer());
            }
        }

        /// <summary>
        /// Leaves an empty array, so a later Add, Sort or encode sees no cue from before.
        /// </summary>
        public void Clear()
        {
            if (block.items == null)
                return;

            block.items = new AtvSRTNode[0];
        }

        /// <summary>
        /// A null array, such as the one Remove leaves after taking the last cue, becomes a
        /// one-element array.
        /// </summary>
        public void Add(AtvSRTNode _item)
        {
            if (block != null) {
                if (this.block.items == null) {
                    this.block.items = new AtvSRTNode[1];
                    this.block.items[0] = _item;

                    return;
                }

                List<AtvSRTNode> list = new List<AtvSRTNode>();
                foreach (AtvSRTNode node in this.block.items) {
                    list.Add(node);
                }

                if (list != null) {
                    list.Add(_item);
                    this.block.items = list.ToArray();
                }
            }
        }

        /// <summary>
        /// _index is a position in the array, not a cue's index field. RemoveAt throws
        /// ArgumentOutOfRangeException for anything outside 0 to Count-1.
        /// </summary>
        public void Remove(int _index)
        {
            if (block != null && block.items != null) {
                List<AtvSRTNode> list = new List<AtvSRTNode>();
                {
                    foreach (AtvSRTNode item in this.block.items) {
                        list.Add(item);
                    }
                }

                if (list != null && list.Count > 0) {
                    list.RemoveAt(_index);

                    // Removing the last cue sets items to null rather than to an empty array. A
                    // later Clear then returns early and leaves it null.
                    if (list.Count == 0) {
                        this.block.items = null;
                        return;
                    }

                    block.items = list.ToArray();
                }
            }
        }
    }
}
