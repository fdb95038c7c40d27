/*
 * A stack of chained modal view models whose ChainPush pushes an item and returns the same stack,
 * so several pushes can be written in one expression.
 */
using System.Collections.Generic;

namespace AlvaNex.ViewModels
{
    public class ModalChainStack : Stack<IChainModalViewModel>
    {
        public ModalChainStack ChainPush(IChainModalViewModel item)
        {
            Push(item);
            return this;
        }
    }
}
