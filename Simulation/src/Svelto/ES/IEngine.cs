/*
 * Defines the entity system contracts. An engines root accepts engines, and a descriptor holder
 * builds an EntityDescriptor. A factory turns an ID and descriptor into an Action, and a node
 * builder makes a NodeWithID from an ID.
 */
using System;

namespace Svelto.ES
{
    public interface IEngine
    {
    }

    public interface IEnginesRoot
    {
        void AddEngine(IEngine engine);
    }

    public interface IEntityDescriptorHolder
    {
        EntityDescriptor BuildDescriptorType();
    }

    public interface IEntityFactory
    {
        /// <summary>
        /// This returns an Action rather than a built entity, so the caller decides when the build
        /// step runs.
        /// </summary>
        Action BuildEntity(int entityID, EntityDescriptor entityDescriptor);
    }

    public interface INodeBuilder
    {
        NodeWithID Build(int ID);
    }

    /// <summary>
    /// TNodeType is contravariant, so an engine for a base node type can stand where an engine for
    /// a derived node type is expected.
    /// </summary>
    public interface INodeEngine<in TNodeType>:IEngine where TNodeType: INode
    {
        Type[] AcceptedNodes();
        void Add(TNodeType node);
        void Remove(TNodeType node);
    }
}
