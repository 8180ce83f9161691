/*
 * Holds the node engines. An engine is added under each node type it accepts; an entity's nodes
 * are handed to the engines that accept their types. BuildEntity returns that step as an Action;
 * a step submitted runs on the root's next tick, once what built the entity has put its objects in
 * place (a machine's cubes under its body).
 */
using System;
using System.Collections.Generic;
using Svelto.Ticker;

namespace Svelto.ES
{
    public class EnginesRoot : IEnginesRoot, IEntityFactory, ITickable
    {
        public void AddEngine(IEngine engine)
        {
            var nodeEngine = engine as INodeEngine<INode>;
            if (nodeEngine == null)
                return;

            foreach (var nodeType in nodeEngine.AcceptedNodes())
            {
                List<INodeEngine<INode>> engines;
                if (_engines.TryGetValue(nodeType, out engines) == false)
                    _engines[nodeType] = engines = new List<INodeEngine<INode>>();

                engines.Add(nodeEngine);
            }
        }

        public Action BuildEntity(int entityID, EntityDescriptor entityDescriptor)
        {
            return () =>
            {
                foreach (var node in entityDescriptor.BuildNodes(entityID))
                {
                    List<INodeEngine<INode>> engines;
                    if (_engines.TryGetValue(node.GetType(), out engines))
                        foreach (var engine in engines)
                            engine.Add(node);
                }
            };
        }

        public void Submit(Action build)
        {
            _submitted.Add(build);
        }

        public void Tick(float deltaSec)
        {
            var submitted = _submitted.ToArray();
            _submitted.Clear();
            foreach (var build in submitted)
                build();
        }

        readonly List<Action> _submitted = new List<Action>();
        readonly Dictionary<Type, List<INodeEngine<INode>>> _engines = new Dictionary<Type, List<INodeEngine<INode>>>();
    }
}
