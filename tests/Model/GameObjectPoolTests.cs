using UnityEngine;
using Xunit;

namespace Tests.Model
{
    // The effect pools of battle (muzzle flashes, impacts and debris are taken from a
    // pool and go back when they switch off): an object switched off returns to its pool and is
    // handed out again instead of a new one.
    public class GameObjectPoolTests
    {
        public GameObjectPoolTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void EffectSwitchedOffIsHandedOutAgain()
        {
            GameObjectPool pool = new GameObjectPool();
            GameObject prefab = new GameObject("Spark");
            pool.Preallocate(prefab.name, 1, () => pool.AddRecycleOnDisableForParticles(prefab, true, true));

            GameObject first = pool.Use(prefab.name, () => pool.AddRecycleOnDisableForParticles(prefab, true, true));
            first.SetActive(true);
            GameObject second = pool.Use(prefab.name, () => pool.AddRecycleOnDisableForParticles(prefab, true, true));
            first.SetActive(false);
            GameObject third = pool.Use(prefab.name, () => pool.AddRecycleOnDisableForParticles(prefab, true, true));

            Assert.NotSame(first, second);
            Assert.Same(first, third);
            Assert.Equal("Spark", second.name);
        }

        [Fact]
        public void AudioPlayersGoBackUnderTheirId()
        {
            GameObjectPool pool = new GameObjectPool();
            pool.Preallocate(1, 1, () => GameObjectPoolExtensions.AddRecycleOnDisableForAudio(pool));

            GameObject player = pool.Use(1, () => GameObjectPoolExtensions.AddRecycleOnDisableForAudio(pool));
            player.SetActive(true);
            player.SetActive(false);

            Assert.Same(player, pool.Use(1, () => GameObjectPoolExtensions.AddRecycleOnDisableForAudio(pool)));
            Assert.NotNull(player.GetComponent<AudioSource>());
        }
    }
}
