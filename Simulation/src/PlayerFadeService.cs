/*
 * Fades a player's machine out and back in by writing a _Contribution float to its mesh materials
 * each frame, and hides its particle, trail and weapon-trail renderers while it is faded.
 * Registration events fill per-key caches of the materials with their original shaders and of
 * those renderers, and removal events drop the caches or reset the player to Disabled.
 * BeginFadeOut and BeginFadeIn set a per-key state and start a coroutine on TaskRunner. Each
 * coroutine checks that state every frame, so a later call or reset takes over from a running one,
 * and the time left in a phase is stored so a reversed fade resumes from the current contribution.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;
using Xft;
using Svelto.Tasks;

internal sealed class PlayerFadeService : IDependencyAware, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Per-key caches filled at registration: each mesh material with the shader it had then, plus
    /// every particle, trail and weapon-trail renderer under the machine, inactive ones included.
    /// </summary>
    Dictionary<int, Dictionary<Material, Shader>> _materialsAndShader = new Dictionary<int, Dictionary<Material, Shader>>();
    Dictionary<int, ParticleSystemRenderer[]> _particleSystems = new Dictionary<int, ParticleSystemRenderer[]>();
    Dictionary<int, TrailRenderer[]> _trailRenderer = new Dictionary<int, TrailRenderer[]>();
    Dictionary<int, XWeaponTrail[]> _weaponTrail = new Dictionary<int, XWeaponTrail[]>();
    /// <summary>
    /// Current phase per key; running routines stop writing once it no longer matches their phase.
    /// </summary>
    Dictionary<int, EShaderState> _shaderState = new Dictionary<int, EShaderState>();
    /// <summary>
    /// Time left in the current phase per key, subtracted by the Begin calls so that a reversed
    /// fade starts at the contribution reached so far.
    /// </summary>
    Dictionary<int, float> _pulseCTimer = new Dictionary<int, float>();

    public void OnDependenciesInjected()
    {
        EventBus.SubscribePlayerRegistered(OnDamagableCreate);
        EventBus.SubscribePlayerRemoved(OnTeamRemove);
        FrameTicker.SubscribeEntityRemoved(OnPlayerDestroyed);
    }

    public void OnFrameworkDestroyed()
    {
        EventBus.UnsubscribePlayerRegistered(OnDamagableCreate);
        EventBus.UnsubscribePlayerRemoved(OnTeamRemove);
        FrameTicker.UnsubscribeEntityRemoved(OnPlayerDestroyed);
    }

    [Inject]
    internal EventBus EventBus { private get; set; }

    [Inject]
    internal EntityEventHub FrameTicker { private get; set; }

    [Inject]
    internal TargetHierarchyMap EntityLookup { private get; set; }

    [Inject]
    internal BoardService ViewLookup { private get; set; }

    /// <summary>
    /// Maps the event's player id to a key through EntityLookup and drops the four caches; the
    /// state and timer entries stay.
    /// </summary>
    void OnTeamRemove(BaseEventArgs data)
    {
        int key = EntityLookup.GetStored(TargetType.Player, data.playerId);
        _materialsAndShader.Remove(key);
        _particleSystems.Remove(key);
        _trailRenderer.Remove(key);
        _weaponTrail.Remove(key);
    }

    void OnPlayerDestroyed(int playerID)
    {
        int key = EntityLookup.GetStored(TargetType.Player, playerID);
        ResetMaterials(key);
    }

    /// <summary>
    /// Unless the state is already Disabled, every cached renderer is re-enabled and _Contribution
    /// is zeroed. Original shaders come back only in FadeOutEnd or FadeInStart, the states in which
    /// onMaterial may have replaced them. Setting Disabled also ends any running routine at its
    /// next state check.
    /// </summary>
    void ResetMaterials(int key)
    {
        if (_shaderState[key] != EShaderState.Disabled)
        {
            var materialShaderDic = _materialsAndShader[key];

            ParticleSystemRenderer[] particleSystemRenderer = _particleSystems[key];
            if (particleSystemRenderer != null)
            {
                for (int i = 0; i < particleSystemRenderer.Length; i++)
                {
                    particleSystemRenderer[i].enabled = true;
                }
            }

            XWeaponTrail[] weaponTrails = _weaponTrail[key];
            TrailRenderer[] trails = _trailRenderer[key];
            if (trails != null)
            {
                for (int i = 0; i < trails.Length; i++)
                {
                    trails[i].enabled = true;
                }
            }

            if (weaponTrails != null)
            {
                for (int i = 0; i < weaponTrails.Length; i++)
                {
                    weaponTrails[i].enabled = true;
                }
            }

            foreach (var kv in materialShaderDic)
            {
                if (_shaderState[key] == EShaderState.FadeOutEnd || _shaderState[key] == EShaderState.FadeInStart)
                {
                    kv.Key.shader = kv.Value;
                }

                kv.Key.SetFloat("_Contribution", 0);
            }
        }

        _shaderState[key] = EShaderState.Disabled;
        _pulseCTimer[key] = 0f;
    }

    /// <summary>
    /// Dictionary.Add throws if the same activeIndex registers twice, while the other caches are
    /// overwritten. Renderer.materials gives each renderer its own material instances, so later
    /// shader and _Contribution changes reach only this machine.
    /// </summary>
    void OnDamagableCreate(PlayerInfo damagable)
    {
        int key = damagable.profile.activeIndex;
        FasterList<Renderer> renderers = damagable.profile.renderers;

        var materialsAndShaderDic = new Dictionary<Material, Shader>();
        _materialsAndShader.Add(key, materialsAndShaderDic);
        
        for (int i = 0; i < renderers.Count; i++)
        {
            var renderer = renderers[i];
            if (renderer is MeshRenderer)
            {
                foreach (Material material in renderers[i].materials)
                {
                    materialsAndShaderDic[material] = material.shader;
                }
            }
        }

        _particleSystems[key] = damagable.profile.machineObject.GetComponentsInChildren<ParticleSystemRenderer>(true);
        _trailRenderer[key] = damagable.profile.machineObject.GetComponentsInChildren<TrailRenderer>(true);
        _weaponTrail[key] = damagable.profile.machineObject.GetComponentsInChildren<XWeaponTrail>(true);

        _shaderState[key] = EShaderState.Disabled;
        _pulseCTimer[key] = 0f;
    }

    /// <summary>
    /// The first argument bounds the fade phase and the second the hold phase. Time is decremented
    /// before the check and written as time/totalDuration, which falls toward zero. Example: with
    /// totalDuration 1 and a 0.1 s frame, a start of 1 gives 0.9 on the first frame.
    /// </summary>
    IEnumerator FadeInRoutine(float duration, float holdTime, float totalDuration, int playerId)
    {
        Dictionary<Material, Shader> materials = _materialsAndShader[playerId];
        ParticleSystemRenderer[] particles = _particleSystems[playerId];

        float time = duration;
        while ((time -= Time.deltaTime) > 0 && _shaderState[playerId] == EShaderState.FadeInStart) 
        {
            _pulseCTimer[playerId] = time; 
            float contribution = time / totalDuration;
            foreach (var kv in materials)
            {
                kv.Key.SetFloat("_Contribution", contribution);
            }
            yield return null;
        }

        // Reached only after an undisturbed fade phase: original shaders return and the renderers
        // hidden by the fade-out are re-enabled.
        if (_shaderState[playerId] == EShaderState.FadeInStart)
        {
            foreach (var kv in materials)
            {
                kv.Key.shader = kv.Value;
            }

            XWeaponTrail[] weaponTrails = _weaponTrail[playerId];
            if (weaponTrails != null)
            {
                for (int trailIndex = 0; trailIndex < weaponTrails.Length; trailIndex++)
                {
                    weaponTrails[trailIndex].enabled = true;
                }
            }

            if (particles != null)
            {
                for (int particleIndex = 0; particleIndex < particles.Length; particleIndex++)
                {
                    particles[particleIndex].enabled = true;
                }
            }

            TrailRenderer[] trails = _trailRenderer[playerId];
            if (trails != null)
            {
                for (int trailCursor = 0; trailCursor < trails.Length; trailCursor++)
                {
                    trails[trailCursor].enabled = true;
                }
            }

            _shaderState[playerId] = EShaderState.FadeInEnd;
        }

        // The do-while runs for at least one frame even with a non-positive hold time; alpha is
        // clamped and keeps falling from where the fade left it.
        if (_shaderState[playerId] == EShaderState.FadeInEnd)
        {
            time = holdTime;
            do
            {
                time -= Time.deltaTime;
                _pulseCTimer[playerId] = time;
                float alpha = Mathf.Clamp01(time / totalDuration);
                foreach (var kv in materials)
                {
                    kv.Key.SetFloat("_Contribution", alpha);
                }    
                yield return null;
            }
            while (time > 0 && _shaderState[playerId] == EShaderState.FadeInEnd);
        }

        // Returning to Disabled means BeginFadeIn ignores this player until a fade-out starts.
        if (_shaderState[playerId] == EShaderState.FadeInEnd)
        {
            _shaderState[playerId] = EShaderState.Disabled;
        }
    }

    /// <summary>
    /// Mirrors FadeInRoutine with a rising contribution, 1 - remaining/totalDuration, after hiding
    /// every cached renderer before the first yield. An undisturbed run ends in FadeOutEnd, so the
    /// player stays faded until BeginFadeIn or ResetMaterials.
    /// </summary>
    IEnumerator FadeOutRoutine(float duration, float holdTime, float totalDuration, int playerId, Action<Material> onMaterial)
    {
        Dictionary<Material, Shader> materials = _materialsAndShader[playerId];
        ParticleSystemRenderer[] particles = _particleSystems[playerId];

        XWeaponTrail[] weaponTrails = _weaponTrail[playerId];
        TrailRenderer[] trails = _trailRenderer[playerId];
        if (trails != null)
        {
            for (int trailIndex = 0; trailIndex < trails.Length; trailIndex++)
            {
                trails[trailIndex].enabled = false;
            }
        }

        if (particles != null)
        {
            for (int particleIndex = 0; particleIndex < particles.Length; particleIndex++)
            {
                particles[particleIndex].enabled = false;
            }
        }

        if (weaponTrails != null)
        {
            for (int weaponIndex = 0; weaponIndex < weaponTrails.Length; weaponIndex++)
            {
                weaponTrails[weaponIndex].enabled = false;
            }
        }

        float remaining = duration;
        while ((remaining -= Time.deltaTime) > 0 && _shaderState[playerId] == EShaderState.FadeOutStart)
        {
            _pulseCTimer[playerId] = remaining;
            float progress = 1 - (remaining / totalDuration);

            foreach (var kv in materials)
            {
                kv.Key.SetFloat("_Contribution", progress);
            }
            yield return null;
        }
        // onMaterial runs once per cached material, and only after the fade phase ran out with the
        // state unchanged.
        if (_shaderState[playerId] == EShaderState.FadeOutStart)
        {
            foreach (var kv in materials)
            {
                onMaterial(kv.Key);
            }
            _shaderState[playerId] = EShaderState.FadeOutEnd;
        }
        if (_shaderState[playerId] == EShaderState.FadeOutEnd)
        {
            remaining = holdTime;
            do
            {
                remaining -= Time.deltaTime;
                _pulseCTimer[playerId] = remaining;
                float alpha = Mathf.Clamp01(1 - (remaining / totalDuration));
                foreach (var kv in materials)
                {
                    kv.Key.SetFloat("_Contribution", alpha);
                }
                yield return null;
            }
            while (remaining > 0 && _shaderState[playerId] == EShaderState.FadeOutEnd);
        }
    }

    /// <summary>
    /// This does nothing while a fade-out is already running. From Disabled or FadeInEnd the fade
    /// phase is shortened by the remaining timer; from FadeInStart the routine goes straight to the
    /// hold phase, which is shortened instead. Example with maxTimeContribute 2: leaving FadeInEnd
    /// with 0.4 left (contribution 0.4), the fade runs 0.6 and starts near 1 - 0.6/1 = 0.4, with no
    /// jump.
    /// </summary>
    internal void BeginFadeOut(float maxTimeContribute, int playerID, Action<Material> fadeOffAction)
    {
        EShaderState shaderState = _shaderState[playerID];

        if (shaderState == EShaderState.FadeOutStart || shaderState == EShaderState.FadeOutEnd)
        {
            return;
        }
        float holdTime = maxTimeContribute * 0.5f;
        float fadeTime = maxTimeContribute * 0.5f;

        if (shaderState == EShaderState.FadeInEnd || shaderState == EShaderState.Disabled)
        {
            _shaderState[playerID] = EShaderState.FadeOutStart;

            holdTime -= _pulseCTimer[playerID];
        }
        else
        {
            holdTime = 0;
            fadeTime -= _pulseCTimer[playerID];
            _shaderState[playerID] = EShaderState.FadeOutEnd;
        }

        // Get all particle systems from within the character
        ParticleSystemRenderer[] particleSystemRenderer = ViewLookup.GetPlayerObject(TargetType.Player, playerID).GetComponentsInChildren<ParticleSystemRenderer>(true);

        // The routine then hides the renderers currently under the object ViewLookup returns, not
        // only those found at registration.
        _particleSystems[playerID] = particleSystemRenderer;

        TaskRunner.Instance.Run(FadeOutRoutine(holdTime, fadeTime, maxTimeContribute * 0.5f, playerID, fadeOffAction), true);
    }

    /// <summary>
    /// Acts only while fading out. From FadeOutEnd the fade phase is shortened by the remaining
    /// timer. From FadeOutStart the fade phase is skipped, so shaders and renderers are restored on
    /// the first run, and the hold phase is shortened instead. Example with maxTimeContribute 2:
    /// with 0.4 left in FadeOutStart (contribution 0.6), the hold runs 0.6 and alpha starts near
    /// 0.6.
    /// </summary>
    internal void BeginFadeIn(float maxTimeContribute, int playerID)
    {
        float holdTime = maxTimeContribute * 0.5f;
        float fadeTime = maxTimeContribute * 0.5f;

        EShaderState shaderState = _shaderState[playerID];

        if (shaderState == EShaderState.FadeOutStart || shaderState == EShaderState.FadeOutEnd)
        {
            if (shaderState == EShaderState.FadeOutEnd)
            {
                _shaderState[playerID] = EShaderState.FadeInStart;

                holdTime -= _pulseCTimer[playerID];
            }
            else
            {
                holdTime = 0;
                fadeTime -= _pulseCTimer[playerID];
                _shaderState[playerID] = EShaderState.FadeInStart;
            }

            TaskRunner.Instance.Run(FadeInRoutine(holdTime, fadeTime, maxTimeContribute * 0.5f, playerID), true);
        }
    }

    /// <summary>
    /// Disabled is the idle state, set at registration, by ResetMaterials and at the end of an
    /// undisturbed fade-in.
    /// </summary>
    enum EShaderState
    {
        FadeOutStart,
        FadeOutEnd,
        FadeInStart,
        FadeInEnd,
        Disabled,
    }
}
