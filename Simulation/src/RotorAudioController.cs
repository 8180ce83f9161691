/*
 * Drives a looping rotor sound through Fabric's EventManager for a rigidbody, choosing the sound
 * from the average audio level of the registered rotors. The constructor creates a child
 * GameObject of the body, which is the target of all sound events. AddRotor and RemoveRotor
 * recompute which sound should play. Tick, run each frame, moves that object to the body's centre
 * of mass and sets the turning and speed parameters from the volume and direction flags set
 * beforehand.
 */
using System.Collections.Generic;
using UnityEngine;
using Simulation;
using Fabric;
using Svelto.Ticker;

internal sealed class RotorAudioController : ITickable {
    private readonly Rigidbody mainBody;
    private readonly Transform damageZoneTransform;
	private readonly GameObject component;
	private string _rotationSoundId = string.Empty;

	private readonly List<CubeRotor> _rotors = new List<CubeRotor>();

	private float currentVolume;

	/// <summary>
	/// Starts at 1 and is overwritten by the first recomputation that finds rotors.
	/// </summary>
	private int currentIndex = 1;

	private bool movingBackward = false;
	private bool movingForward = false;

	public RotorAudioController(Rigidbody body) {
        mainBody = body;
		component = new GameObject("AreaDamageComponent");
        damageZoneTransform = component.transform;
        // Parenting with identity local rotation and unit scale makes the sound object follow the
        // body.
        damageZoneTransform.parent = mainBody.GetComponent<Transform>();
        damageZoneTransform.localRotation = Quaternion.identity;
        damageZoneTransform.localScale = Vector3.one;
    }

	private float GetVolume() {
		return currentVolume;
	}
    public void SetVolume(float value) {
        currentVolume = value;
    }

    private bool IsMovingForward() {
        return movingForward;
    }

    public void SetMovingForward(bool value){
        movingForward = value;
    }

    private bool IsMovingBackward() {
        return movingBackward;
    }

	public void SetMovingBackward(bool value){
		movingBackward = value;
	}

    public void AddRotor(CubeRotor source) {
        _rotors.Add(source);
        updateBattleSirensDriveSound();
    }

    public void RemoveRotor(CubeRotor source) {
        _rotors.Remove(source);
        updateBattleSirensDriveSound();
    }

    public void Tick(float deltaTime) {
        // Rigidbody.centerOfMass is relative to the body's transform, so assigning it as the
        // child's local position keeps the sound at the centre of mass.
        damageZoneTransform.localPosition = mainBody.centerOfMass;

        // Forward wins if both flags are set; forward drives TurningLeft, backward drives
        // TurningRight, and neither zeroes both.
        if(IsMovingForward()) {
            EventManager.Instance.SetParameter(_rotationSoundId, "TurningRight", 0f, component);
            EventManager.Instance.SetParameter(_rotationSoundId, "TurningLeft", GetVolume(), component);
        } else if (IsMovingBackward()) {
            EventManager.Instance.SetParameter(_rotationSoundId, "TurningLeft", 0f, component);
            EventManager.Instance.SetParameter(_rotationSoundId, "TurningRight", GetVolume(), component);
        } else{
            EventManager.Instance.SetParameter(_rotationSoundId, "TurningRight", 0f, component);
			EventManager.Instance.SetParameter(_rotationSoundId, "TurningLeft", 0f, component);
        }

        EventManager.Instance.SetParameter(_rotationSoundId, "rotationSpeed", GetVolume(), component);
    }

    private void updateBattleSirensDriveSound() {
        // Without an EventManager the sound is not updated, though the rotor list has already
        // changed.
        if (Fabric.EventManager.Instance == null) return;

        // If there are no rotors, stop the loop
        if (_rotors.Count == 0) {
            // Clearing the id means the next added rotor always yields a different id, so its
            // sound is posted to play.
            Fabric.EventManager.Instance.PostEvent(_rotationSoundId, Fabric.EventAction.StopSound, null, component);
            _rotationSoundId = string.Empty;
            return;
        }

        float averageLevel = 0;
        for (int o = 0; o < _rotors.Count; o++) {
            averageLevel += _rotors[o].audioLevel;
        }

        // Example: levels 1, 2 and 2 average about 1.67, which rounds to 2 and gives the id
        // BattleSirensMines2.
        currentIndex = Mathf.RoundToInt(averageLevel / _rotors.Count);
        string newSoundId = "BattleSirensMines" + currentIndex.ToString();
        // The old sound is stopped and the new one played only when the id changes, so a rotor
        // change that keeps the same rounded average leaves the loop running.
        if (newSoundId != _rotationSoundId) {
            Fabric.EventManager.Instance.PostEvent(_rotationSoundId, Fabric.EventAction.StopSound, null, component);

            _rotationSoundId = newSoundId;
            Fabric.EventManager.Instance.PostEvent(_rotationSoundId, Fabric.EventAction.PlaySound, null, component);
        }
    }
}
