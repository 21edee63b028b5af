/*
 * Looks up a JPG node by Index, scanning every item. If several match, the last one wins; if none
 * match, or the block is null, it returns the default value.
 */
using System;

namespace CallaVio.ATV.Shared
{
    public class AtvDAO4JPG
    {
        public AtvBlock4JPG block;

        public AtvDAO4JPG(AtvBlock4JPG _block)
        {
            this.block = _block;
        }

        public AtvJPGNode FindByIndex(int _index)
        {
            AtvJPGNode adjNode = default(AtvJPGNode);
            if (block != null) {
                Array.ForEach<AtvJPGNode>(block.items, delegate(AtvJPGNode p) {
                    if (p.Index == _index) {
                        adjNode = p;
                    }
                });
            }

            return adjNode;
        }
    }
}
