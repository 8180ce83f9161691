using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.Model
{
    // A shot's damage as it goes to the battle server and comes back as destroyed cubes:
    // the cubes hit, the shooter, the weapon and the time of the shot survive the trip.
    public class DamageDataTests
    {
        [Fact]
        public void ShotSurvivesTheTripToTheServerAndBack()
        {
            List<ChunkInfo> hits = new List<ChunkInfo>
            {
                new ChunkInfo { Id = 7, Position = new Byte3(3, 0, 9), Level = 2, IsActive = true },
                new ChunkInfo { Id = 8, Position = new Byte3(4, 1, 9), Level = 0, IsActive = false }
            };
            DamageData sent = new DamageData();
            sent.Fill(new Vector3(1f, 2f, 3f), new Vector3(4f, 5f, 6f), Vector3.zero, Vector3.up, 12, new WeaponSubCategory(WeaponCategory.PlasmaCannon, WeaponSize.Medium), hits, 41.5f);
            hits.Clear();

            DamageData received = new DamageData(sent.Serialize());

            Assert.Equal(2, received.weaponParts.Count);
            Assert.Equal(new Byte3(4, 1, 9), received.weaponParts[1].Position);
            Assert.Equal(2, received.weaponParts[0].Level);
            Assert.True(received.weaponParts[0].IsActive);
            Assert.Equal(12, received.shooterMachineId);
            Assert.Equal(new WeaponSubCategory(WeaponCategory.PlasmaCannon, WeaponSize.Medium), received.weaponSubCategory);
            Assert.Equal(new Vector3(4f, 5f, 6f), received.hitPoint);
            Assert.Equal(41.5f, received.GetReadiness());
        }
    }
}
