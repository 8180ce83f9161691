/*
 * Gives each player's vehicle a leader trail effect and keeps it switched on only for the current
 * match leader. When a player is added, an effect object is built, fixed to the vehicle's
 * rigidbody and stored by player id. Leader changes, removals and owner changes then switch, stop
 * or restart those stored effects, with currentLeader and previousLeader as shared state. Zoom on
 * the local player hides the particle renderers of the local effect. The handlers are live only
 * between dependency injection and framework destruction.
 */
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using System.Collections.Generic;
using UnityEngine;

namespace Simulation.Pit
{
    public class PitLeaderGraphicalEffect : IDependencyAware, IWaitForFrameworkDestruction
    {
        /// <summary>
        /// Each subscription made here is undone in OnFrameworkDestroyed, so no handler outlives
        /// the framework.
        /// </summary>
        void IDependencyAware.OnDependenciesInjected()
        {
            PlayerEvents.SubscribePlayerAdded(OnIsLocalPlayerAlive);
            Match.LeaderChanged += OnLeaderChanged;
            PlayerEvents.SubscribePlayerRemoved(OnRemoved);
            Leader.SubscribeOwnerChanged(OnPeerDisconnected);
            Effects.AddZoomListener(OnZoomChanged);
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            PlayerEvents.UnsubscribePlayerAdded(OnIsLocalPlayerAlive);
            Match.LeaderChanged -= OnLeaderChanged;
            PlayerEvents.UnsubscribePlayerRemoved(OnRemoved);
            Effects.RemoveZoomListener(OnZoomChanged);
            Leader.UnsubscribeOwnerChanged(OnPeerDisconnected);
        }

        void OnZoomChanged(PlayerState playerState, float zoom)
        {
            // Only the local player's zoom state hides the cached renderers and sets the local
            // effect's trailRend time to -1. Any other state turns the renderers back on and sets
            // the time to 1.
            if (playerState == PlayerState.Zoomed)
            {
                for (int i = 0; i < leaderTrailRenderers.Count; i++)
                {
                    if (leaderTrailRenderers[i] != null)
                    {
                        leaderTrailRenderers[i].enabled = false;
                    }
                }

                leaderFXs[LocalPlayer.GetPlayerId()].trailRend.time = -1f;
            }
            else
            {
                for (int i = 0; i < leaderTrailRenderers.Count; i++)
                {
                    if (leaderTrailRenderers[i] != null)
                    {
                        leaderTrailRenderers[i].enabled = true;
                    }
                }

                leaderFXs[LocalPlayer.GetPlayerId()].trailRend.time = 1f;
            }
        }

        void OnLeaderChanged(int newLeaderPlayerID)
        {
            // Repeated reports of the same leader are ignored. For example, a change from leader 3
            // to leader 5 stores 3 as previousLeader and turns 3's effect off only if 3 is still
            // in Players, then turns 5's effect on.
            if (currentLeader != newLeaderPlayerID)
            {
                // Check to turn current leader's FXs off
                if (currentLeader >= 0) 
                {
                    previousLeader = currentLeader;

                    if (OtherIsAlive(previousLeader))
                    {
                        leaderFXs[previousLeader].SetLeader(false);
                    }
                }

                currentLeader = newLeaderPlayerID;

                // Set FXs for new leader
                if (leaderFXs.ContainsKey(newLeaderPlayerID) && leaderFXs[newLeaderPlayerID] != null)
                {
                    leaderFXs[newLeaderPlayerID].SetLeader(true);
                }
            }
        }

        bool OtherIsAlive(int viewID)
        {
            return Players.ContainsTarget(TargetType.Player, viewID);
        }

        void OnPeerDisconnected(int playerViewId, int otherId)
        {
            // Only the first id of the owner change is checked, and the effect stops only if that
            // id is the current leader.
            if (currentLeader == playerViewId && leaderFXs.ContainsKey(currentLeader) && leaderFXs[currentLeader] != null)
            {
                leaderFXs[currentLeader].StopLeaderFX();
            }
        }

        void OnRemoved(PlayerInfo playerInfo)
        {
            // A removed former leader has its effect stopped at once and previousLeader cleared.
            // The exception is a player who is also the current leader, which the next step
            // handles.
            if (playerInfo.playerId == previousLeader && previousLeader != currentLeader)
            {
                leaderFXs[previousLeader].StopLeaderFXImmediately();
                previousLeader = -1;
            }

            if (playerInfo.playerId == currentLeader)
            {
                OnNewLeaderFromDeath();
            }
        }

        void OnIsLocalPlayerAlive(PlayerInfo playerInfo)
        {
            // This runs for every added player, not just the local one, so each vehicle gets its
            // own effect object.
            GameObject newLeaderFX = Factory.Build(ResourceStrings.Lookup(-700154565));

            Transform newLeaderTransform = newLeaderFX.transform;

            int viewID = playerInfo.playerId;

            int objectId = Slots.GetStored(TargetType.Player, viewID);

            Rigidbody rigidbody = Bodies.Get(TargetType.Player, objectId);

            // The effect is parented to the vehicle's rigidbody and placed at its centre of mass,
            // so it moves with the vehicle.
            newLeaderTransform.parent = rigidbody.transform;
            newLeaderTransform.localRotation = Quaternion.identity;
            newLeaderTransform.localPosition = rigidbody.centerOfMass;

            // A player who is added again replaces the stored effect for that id.
            leaderFXs[playerInfo.playerId] = newLeaderFX.GetComponent<PitLeaderFX>();

            newLeaderFX.SetActive(true);

            int playerViewId = playerInfo.playerId;
            if (LocalPlayer.IsPlayer(TargetType.Player, playerViewId))
            {
                // The local player's effect renderers are cached, inactive children included, so
                // that OnZoomChanged can toggle them.
                leaderTrailRenderers = new FasterList<ParticleSystemRenderer>(leaderFXs[playerViewId].GetComponentsInChildren<ParticleSystemRenderer>(true));
            }
        }

        void OnNewLeaderFromDeath()
        {
            leaderFXs[currentLeader].RestartEffect();
        }

        private Dictionary<int, PitLeaderFX> leaderFXs = new Dictionary<int, PitLeaderFX>();

        FasterList<ParticleSystemRenderer> leaderTrailRenderers;

        /// <summary>
        /// A value of -1 means no leader has been recorded yet. OnLeaderChanged only turns an old
        /// leader's effect off when that leader is 0 or more.
        /// </summary>
        int currentLeader = -1;
        int previousLeader = -1;

        [Inject] internal TargetRegistry2 Players { private get; set; }

        [Inject] internal ISaveService Match { private get; set; }

        [Inject] internal IGameObjectFactory Factory { private get; set; }

        [Inject] internal RigidbodyRegistry Bodies { private get; set; }

        [Inject] internal TargetHierarchyMap Slots { private get; set; }

        [Inject] internal EventBus PlayerEvents { private get; set; }

        [Inject] internal TargetRegistry LocalPlayer { private get; set; }

        [Inject] internal WeaponZoomEngine Effects { private get; set; }

        [Inject] internal EntityEventHub Leader { private get; set; }

    }
}
