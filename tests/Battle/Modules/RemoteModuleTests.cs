using System;
using System.Reflection;
using Simulation;
using Tests.Multiplayer;
using UnityEngine;
using Xunit;

// The other player's module (job 18) in the two-player battle: the opponent's robot carries a cloak module, and
// the cloak its game sends (as the cloak engine broadcasts it) comes back from the battle server to the player's
// game, whose cloak engine fades the opponent's robot out with its module's fade material.
namespace Tests.Battle.Modules
{
    public class RemoteModuleTests : IDisposable
    {
        // the game services' cloak module cube
        const uint Cloak = 0xB;
        readonly MultiplayerBattle _battle = new MultiplayerBattle();

        public void Dispose()
        {
            _battle.Dispose();
        }

        [Fact]
        public void TheOpponentsCloakFadesItsRobotOut()
        {
            Shader cloak = Shader.Find("cloak");
            GameObject module = PracticeBattle.CubeAsset(Cloak);
            module.AddComponent<MeshRenderer>().material = new Material(Shader.Find("robot"));
            typeof(ModuleMonoBehaviour).GetField("fadeToMaterial", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(module.AddComponent<ModuleMonoBehaviour>(), new Material(cloak));
            module.AddComponent<ModuleNodeHolder>();
            _battle.OpponentRobot = PracticeBattle.Robot((Cloak, 1, 1, 1));
            _battle.Enter();
            ApplicationEvents machines = _battle.Root.container.Build<ApplicationEvents>();
            Assert.True(Frames.RunUntil(() => machines.GetMachineView(_battle.Opponent.User)?.activeIndex >= 0 && _battle.Opponent.Id >= 0, 20), "the opponent was not spawned\n" + MultiplayerBattle.Errors());
            Material theirs = machines.GetMachineView(_battle.Opponent.User).renderers[0].material;

            _battle.Opponent.Send(BattleServer.BroadcastInvisible, new CommandData(_battle.Opponent.Id, 5f).Serialize());

            Assert.True(Frames.RunUntil(() => theirs.shader == cloak, 3), "the opponent's robot did not fade out\n" + MultiplayerBattle.Errors());
        }
    }
}
