using System;
using System.Collections.Generic;
using Svelto.ES;
using Svelto.ES.Legacy;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

namespace Tests.Svelto
{
    /// <summary>
    /// The legacy engines root hands a component to the engines that accept it whichever comes
    /// first, and the ticker drives a game engine on the frames until it is removed. (The node root's
    /// nodes, built from the game's node holders, run in the battle tests: the wheels' among them.)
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
