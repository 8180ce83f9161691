using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.ES.Legacy;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

namespace Tests.Svelto
{
    /// <summary>
    /// The legacy engines root hands a component to the engines that accept it whichever comes
    /// first, and the ticker drives a game engine on the frames until it is removed. The node root
    /// builds an entity's nodes from the game's node holders.
    /// </summary>
    public class EnginesTests
    {
        public EnginesTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void AnInputComponentAddedBeforeItsEngineGetsTheKeysEachTickedFrame()
        {
            var root = new global::Svelto.ES.Legacy.EnginesRoot();
            var sink = new KeySink();
            root.AddComponent(sink);
            var inputEngine = new InputEngine(new DriveOptions(), new KeyInputPlugin());
            root.AddEngine(inputEngine);
            var ticker = new DefaultTicker();
            ticker.Add(inputEngine);

            EngineHost.SetKey(KeyCode.Space, true);
            EngineHost.RunFrames(1);
            Assert.Equal(1, sink.updates);
            Assert.True(sink.keys[KeyCode.Space]);

            ticker.Remove(inputEngine);
            EngineHost.RunFrames(2);
            Assert.Equal(1, sink.updates);
        }

        [Fact]
        public void AnEntityGetsANodeForEachHolderFilledFromTheComponentsBesideIt()
        {
            var machine = new GameObject("Machine");
            machine.SetActive(false);
            var machineWheels = machine.AddComponent<WheelColliderCreator>();
            machineWheels.wheelObj = new WheelColliderData[0];
            machine.AddComponent<WheelColliderNodeHolder>();
            var cube = new GameObject("WheelCube");
            cube.transform.parent = machine.transform;
            var cubeWheels = cube.AddComponent<WheelColliderCreator>();
            cubeWheels.wheelObj = new WheelColliderData[0];
            cube.AddComponent<WheelColliderNodeHolder>();
            machine.SetActive(true);
            var engine = new WheelNodes();
            var root = new UnityEnginesRoot(new global::Svelto.ES.EnginesRoot());
            root.AddEngine(engine);

            root.BuildEntity(7, machine);
            root.BuildEntity(cube.GetInstanceID(), cube);

            // The node held on the entity's object carries the entity's ID; a child is its own
            // entity, built under its instance ID, as ShipModuleBuilder builds weapon cubes.
            Assert.Equal(2, engine.nodes.Count);
            var machineNode = engine.nodes.Find(n => n.ID == 7);
            var cubeNode = engine.nodes.Find(n => n.ID == cube.GetInstanceID());
            Assert.Same(machineWheels, machineNode.wheelColliderComponent);
            Assert.Same(cubeWheels, cubeNode.wheelColliderComponent);
        }

        sealed class WheelNodes : INodeEngine<INode>
        {
            public readonly List<WheelColliderNode> nodes = new List<WheelColliderNode>();
            public Type[] AcceptedNodes() { return new[] { typeof(WheelColliderNode) }; }
            public void Add(INode node) { nodes.Add((WheelColliderNode)node); }
            public void Remove(INode node) { nodes.Remove((WheelColliderNode)node); }
        }

        sealed class KeySink : IKeyStateSink
        {
            public int updates;
            public Dictionary<KeyCode, bool> keys;

            public void UpdateKeyStates(Dictionary<KeyCode, bool> keyStates)
            {
                updates++;
                keys = keyStates;
            }
        }
    }
}
