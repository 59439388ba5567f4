/*
 * Exposes the performer that owns a node type implementation.
 */
using CyvoLix;

namespace EP
{
    public interface INodeType
    {
        CyvoLix.IPerformer OwnerPerformer { get; }
    }
}
