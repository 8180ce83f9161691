/*
 * Turns match notifications about team bases into named trigger events, each sent with a list of
 * strings that includes the match time. RegisterToEvents attaches five handlers and
 * UnregisterFromEvents detaches the same five, so the two lists must change together. The health
 * handlers keep a running health total and a half-health threshold for each side, choosing the
 * side by comparing the target's group with the local player's. Two per-side timers throttle some
 * reports: they fire only once a timer has reached 5.0, and then reset it to zero. Tick also keeps
 * the set of enemy players found near a base.
 */
using Svelto.DataStructures;
using Svelto.ECS;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal sealed class BaseEventReporter : OWRunTimeDataCollector
{
    /// <summary>
    /// The base registration runs first, and every handler added here is removed again in
    /// UnregisterFromEvents; a handler missing there would stay attached after this reporter stops.
    /// </summary>
    protected override void RegisterToEvents()
    {
        base.RegisterToEvents();

        battleLeftObserver.AddAction(OnLeftBattle);
        DamageEvents.SubscribeTeamBaseAddedPlain(OnEntitiesAdded);
        DamageEvents.SubscribeTeamBaseAddedFlagged(OnEntitiesRemoved);
        PlayerHealth.AddTargetAddedListener(OnDamageableInfoChanged);
        PlayerHealth.AddHealthDeltaListener(OnDamageableChanged);
    }

    protected override void UnregisterFromEvents()
    {
        base.UnregisterFromEvents();

        battleLeftObserver.RemoveAction(OnLeftBattle);
        DamageEvents.UnsubscribeTeamBaseAddedPlain(OnEntitiesAdded);
        DamageEvents.UnsubscribeTeamBaseAddedFlagged(OnEntitiesRemoved);
        PlayerHealth.RemoveTargetAddedListener(OnDamageableInfoChanged);
        PlayerHealth.RemoveHealthDeltaListener(OnDamageableChanged);
    }

    /// <summary>
    /// Runs when a damageable target is added, so the health received is taken as the starting
    /// total. The threshold uses integer division: a base added with 1001 health gets a threshold
    /// of 500.
    /// </summary>
    void OnDamageableInfoChanged(TargetChangedEvent target, int health)
    {
        if (target.targetType == TargetType.TeamBase)
        {
            if (PlayerRegistry.IsSameGroupAsPlayer(target.targetType, target.id))
            {
                _myTeamBaseHealth = health;
                _myBaseNearDeathThreshold = health / 2;
            }
            else
            {
                _enemyTeamBaseHealth = health;
                _enemyBaseNearDeathThreshold = health / 2;
            }
        }
    }

    /// <summary>
    /// Adds each delta to the stored total for the matching side, then checks it against that
    /// side's threshold. For example, starting at 1000 (threshold 500), a delta of -600 leaves 400,
    /// which is below 500, so the event fires if the side's timer is at least 5.0.
    /// </summary>
    void OnDamageableChanged(TargetType type, int entityId, int changedValue, float time)
    {
        if (type == TargetType.TeamBase)
        {
            if (PlayerRegistry.IsSameGroupAsPlayer(type, entityId) == true)
            {
                _myTeamBaseHealth += changedValue;
                // Both the threshold and the timer must pass. Resetting the timer afterwards means
                // that further hits below the threshold stay silent until the timer reaches 5.0
                // again.
                if (_myTeamBaseHealth < _myBaseNearDeathThreshold && _myBaseEventsTimer >= 5.0f)
                {
                    OWTrigger(ResourceStrings.Lookup(-700076920), new[]
                        {
                        ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067349),
                                MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)
                        });

                    _myBaseEventsTimer = 0.0f;
                }
            }
            else
            {
                _enemyTeamBaseHealth += changedValue;
                if (_enemyTeamBaseHealth < _enemyBaseNearDeathThreshold && _enemyBaseEventsTimer >= 5.0f)
                {
                    OWTrigger(ResourceStrings.Lookup(-700076817), new[]
                        {
                        ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067349),
                                MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)
                        });

                    _enemyBaseEventsTimer = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// The report is sent only when shouldReport is true, and it is not throttled by either timer,
    /// unlike OnEntitiesAdded. The side is chosen from the team id, and the payload carries the
    /// player's cached name and the current match time as text.
    /// </summary>
    void OnEntitiesRemoved(int playerId, int teamId, FasterList<Cube> cubes, bool shouldReport)
    {
        if (shouldReport)
        {
            if (PlayerRegistry.IsSameGroupAsPlayer(TargetType.TeamBase, teamId))
            {
                OWTrigger(ResourceStrings.Lookup(-700076863), new[] {
                    ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067547),
                    ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(playerId), ResourceStrings.Lookup(-700117507),
                    ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349),
                          MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)
                });
            }
            else
            {
                OWTrigger(ResourceStrings.Lookup(-700076999), new[] {
                    ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067547),
                    ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(playerId), ResourceStrings.Lookup(-700117507),
                    ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349),
                          MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)
                });
            }
        }
    }

    /// <summary>
    /// This shares _myBaseEventsTimer and _enemyBaseEventsTimer with the health reports, so a
    /// near-death report also restarts the cooldown for these events. If the team matches the
    /// player's side but the timer is below 5.0, the else-if branch is false too, and nothing
    /// fires.
    /// </summary>
    void OnEntitiesAdded(int playerId, int teamId, FasterList<Cube> cubes)
    {
        if (PlayerRegistry.IsSameGroupAsPlayer(TargetType.TeamBase, teamId) == true && _myBaseEventsTimer >= 5.0f)
        {
            OWTrigger(ResourceStrings.Lookup(-700077028), new[] {
                ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067547),
                ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(playerId), ResourceStrings.Lookup(-700117507),
                ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349),
                      MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)
            });

            _myBaseEventsTimer = 0.0f;
        }
        else if (PlayerRegistry.IsSameGroupAsPlayer(TargetType.TeamBase, teamId) == false && _enemyBaseEventsTimer >= 5.0f)
        {
            OWTrigger(ResourceStrings.Lookup(-700076941), new[] {
                ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067547),
                ResourceStrings.Lookup(-700117507), PlayerNames.GetCachedName(playerId), ResourceStrings.Lookup(-700117507),
                ResourceStrings.Lookup(-700067338), ResourceStrings.Lookup(-700067349),
                      MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)
            });

            _enemyBaseEventsTimer = 0.0f;
        }
    }

    /// <summary>
    /// This report is not throttled and carries only the match time among the strings it builds at
    /// runtime.
    /// </summary>
    void OnLeftBattle()
    {
        OWTrigger(ResourceStrings.Lookup(-700076971), new[] {
                ResourceStrings.Lookup(-700067415), ResourceStrings.Lookup(-700067349),
                MatchClock.GetMatchTimeSec().ToString(), ResourceStrings.Lookup(-700067367)
        });
    }
    /// <summary>
    /// Nothing runs, not even base.Tick, unless the running flag is set and the registry is ready,
    /// has targets and holds at least two team bases.
    /// </summary>
    public override void Tick(float dt)
    {
        if (_overwolfRunning == false)
            return;

        if (PlayerRegistry.IsReady() && PlayerRegistry.HasTargets() && PlayerIdLookup.CountStored(TargetType.TeamBase) >= 2)
        {
            base.Tick(dt);
            TwoTeamsModesEvents(dt);

            var enemies = PlayerRegistry.GetOtherTargets(TargetType.Player);

            var friendId = PlayerRegistry.GetGroup(TargetType.Player, PlayerRegistry.GetPlayerId());
            // The base index is looked up with the local player's own group id, and every enemy's
            // distance is measured against that body.
            var enemyBaseIndex = PlayerIdLookup.GetStored(TargetType.TeamBase, friendId);
            var enemyBaseRigidbody = PlayerBodies.Get(TargetType.TeamBase, enemyBaseIndex);

            // The loop walks backwards over the enemy list. An enemy without a rigidbody is
            // dropped from the attacking set, so stale ids do not linger.
            for (var i = enemies.Count - 1; i >= 0; i--)
            {
                var enemyId = enemies[i];
                var enemyDataIndex = PlayerIdLookup.GetStored(TargetType.Player, enemyId);
                var enemyRigidbody = PlayerBodies.Get(TargetType.Player, enemyDataIndex);

                if (enemyRigidbody == null)
                {
                    _enemyPlayersAttackingBase.Remove(enemyId);
                    continue;
                }

                // Comparing squared distances avoids a square root. BASE_AREA_RAY_SQUARED must
                // therefore hold the radius already squared.
                var isInside = Vector3.SqrMagnitude(enemyBaseRigidbody.worldCenterOfMass - enemyRigidbody.worldCenterOfMass) < BASE_AREA_RAY_SQUARED;

                if (isInside == true && _enemyPlayersAttackingBase.Contains(enemyId) == false)
                {
                    _enemyPlayersAttackingBase.Add(enemyId);
                }
                else if (isInside == false && _enemyPlayersAttackingBase.Contains(enemyId) == true)
                {
                    _enemyPlayersAttackingBase.Remove(enemyId);
                }
            }
        }
    }
}
