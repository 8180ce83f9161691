using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static partial class GameScenes
{
    // The movement cubes of the stand-in's cube list (stubs/Servers/GameServices), by id.
    public const uint Chassis = 1, Jet = 0x10, HoverBlade = 0x11, Rotor = 0x12, Wheel = 0x13, Track = 0x14, Ski = 0x15, Wing = 0x16, MechLeg = 0x17, InsectLeg = 0x18;

    // Each movement cube's part, on its simulation cube, as its prefab held it.
    static readonly Dictionary<uint, Action<GameObject>> MovementParts = new Dictionary<uint, Action<GameObject>>
    {
        { Jet, cube =>
            {
                // pushes up to 10 units a second
                CubeJet jet = cube.AddComponent<CubeJet>();
                jet.ForceMagnitude = 100f;
                jet.MaxVelocity = 10f;
                jet.diminishingReturns = new DiminishingReturnsScalar();
                jet.jetParticleSystems = new ParticleSystem[0];
            } },
        { HoverBlade, cube =>
            {
                CubeHoverBlade blade = cube.AddComponent<CubeHoverBlade>();
                blade.thrustTransform = cube.transform;
                blade.diminishingReturns = new DiminishingReturnsScalar();
            } },
        { Rotor, cube =>
            {
                Simulation.CubeRotor rotor = cube.AddComponent<Simulation.CubeRotor>();
                rotor.maxCarryingMass = 20f;
                rotor.graphics = new RotorGraphics();
                rotor.dragCurve = new AnimationCurve();
                rotor.rotorRadiusExpansion = new DiminishingReturnsScalar();
                rotor.hoverDiminishingReturns = new DiminishingReturnsScalar();
                rotor.propDiminishingReturns = new DiminishingReturnsScalar();
            } },
        { Wheel, cube =>
            {
                // the wheel turns about the cube's up axis (its axle; the drive's button assignment and the wheel's
                // graphics take it so) and rolls along the cube's right; it steers, with the wheel handling's values
                AddWheelColliders(cube, Quaternion.LookRotation(Vector3.right, Vector3.forward));
                CubeWheel wheel = cube.AddComponent<CubeWheel>();
                wheel.diminishingReturns = new DiminishingReturnsScalar();
                wheel.friction = new WheelFriction();
                wheel.steerable = true;
                cube.AddComponent<WheelManagerData>();
            } },
        { Track, cube =>
            {
                AddTrackWheelColliders(cube);
                Simulation.CubeTankTrack track = cube.AddComponent<Simulation.CubeTankTrack>();
                track.friction = new TankTrackFriction();
                // the default 100 rpm of a 1 m cube's wheel, for the cube's smaller wheels: the same top speed
                track.maxRPM = 100f / cube.GetComponent<BoxCollider>().size.x;
                cube.AddComponent<Simulation.TankTrackGraphics>().trackScroll = new Simulation.TrackScrollItem { scrollingMaterial = new Material((Shader)null) };
            } },
        { Ski, cube =>
            {
                AddWheelColliders(cube, Quaternion.identity);
                Simulation.CubeSki ski = cube.AddComponent<Simulation.CubeSki>();
                ski.maxSteerAngle = 30f;
                ski.steerDegreesPerSec = 90f;
                ski.friction = new WheelFriction();
                ski.lightForces = SkiForces();
                ski.heavyForces = SkiForces();
            } },
        { Wing, cube =>
            {
                CubeAerofoil wing = cube.AddComponent<CubeAerofoil>();
                wing.T = wing.flap = cube.transform;
                wing.flapSpeed = 5f;
                wing.flapForceScalar = 10f;
                wing.optimumVelocity = 10f;
                // at its optimum speed the wing lifts (or, rolled, banks) the robot at twice gravity, and its lift fades
                // out as the robot climbs at that speed
                wing.liftAccel = wing.bankingForce = 2f * 9.81f;
                wing.maxLiftVelocity = wing.optimumVelocity;
                wing.maxCarryingMass = 100f;
                wing.dragMinVelocity = 100f;
                wing.dragMaxVelocity = 120f;
                wing.liftRatio = new AnimationCurve();
                wing.verticalDiminishingReturns = new DiminishingReturnsScalar();
                wing.horizontalDiminishingReturns = new DiminishingReturnsScalar();
            } },
        { MechLeg, cube =>
            {
                Simulation.CubeMechLeg leg = AddLeg<Simulation.CubeMechLeg>(cube);
                leg.actualFootTransform = leg.footIKTransform;
                float size = cube.GetComponent<BoxCollider>().size.x;
                leg.supportRadius *= size;
                leg.jumpingRetractedOffset *= size;
                leg.fallingRetractedOffset *= size;
                // the movement, stopped and rectifier spheres
                leg.colliders = new SphereCollider[3];
                for (int i = 0; i < leg.colliders.Length; i++)
                {
                    leg.colliders[i] = cube.AddComponent<SphereCollider>();
                    leg.colliders[i].radius *= size;
                }
            } },
        { InsectLeg, cube =>
            {
                Simulation.CubeLeg leg = AddLeg<Simulation.CubeLeg>(cube);
                leg.diminishingReturns = new DiminishingReturnsScalar();
                leg.tier = 7;
                float size = cube.GetComponent<BoxCollider>().size.x;
                leg.footOffsetToLegBase *= size;
                leg.retractedOffset *= size;
            } },
    };

    // The cube assets (Resources.Load of a cube type's id, as the cube catalog loads them): each one's
    // CubeInstance names its simulation cube (a cell-sized collider to build with) and gives its mass, 10 for the
    // chassis and the legs, 1 for the others; a movement cube's simulation cube carries its part.
    static partial void BuildCubeAsset(string name, GameObject asset)
    {
        uint type;
        if (!uint.TryParse(name, NumberStyles.None, CultureInfo.InvariantCulture, out type)) return;
        GameObject simulationCube = new GameObject(name);
        simulationCube.AddComponent<BoxCollider>().size = Vector3.one * GameSettings.gridScales[TargetType.Player].cellSize;
        simulationCube.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(simulationCube);
        // the cube as the garage builds it: a cell-sized box on the cube layer, with a still body the crosshair's
        // raycast resolves to the cube
        GameObject editorCube = new GameObject(name);
        editorCube.layer = PhysicsLayers.CubeLayer;
        editorCube.AddComponent<BoxCollider>().size = Vector3.one * GameSettings.gridScales[TargetType.Player].cellSize;
        editorCube.AddComponent<Rigidbody>().isKinematic = true;
        editorCube.transform.SetParent(asset.transform, false);
        CubeInstance instance = asset.AddComponent<CubeInstance>();
        instance.simulationCube = simulationCube;
        instance.editorCube = editorCube;
        instance.mass = type == Chassis || type == MechLeg || type == InsectLeg ? 10f : 1f;
        Action<GameObject> part;
        if (MovementParts.TryGetValue(type, out part)) part(simulationCube);
    }

    // A wheel's collider at the cube's centre, turned in the cube as given, made when the robot is built.
    static void AddWheelColliders(GameObject cube, Quaternion rotation)
    {
        GameObject wheel = new GameObject("wheel");
        wheel.transform.SetParent(cube.transform);
        wheel.transform.localRotation = rotation;
        cube.AddComponent<Simulation.WheelColliderCreator>().wheelObj = new[] { WheelData(cube, wheel.transform) };
        cube.AddComponent<Simulation.WheelColliderNodeHolder>();
    }

    // A track's wheel colliders, made when the robot is built: one under each corner of its collider, the tread's
    // width and length, of the wheel's size.
    static void AddTrackWheelColliders(GameObject cube)
    {
        Vector3 half = cube.GetComponent<BoxCollider>().size * 0.5f;
        List<Simulation.WheelColliderData> wheels = new List<Simulation.WheelColliderData>();
        foreach (float x in new[] { -half.x, half.x })
            foreach (float z in new[] { -half.z, half.z })
            {
                GameObject wheel = new GameObject("wheel");
                wheel.transform.SetParent(cube.transform);
                wheel.transform.localPosition = new Vector3(x, 0f, z);
                wheels.Add(WheelData(cube, wheel.transform));
            }
        cube.AddComponent<Simulation.WheelColliderCreator>().wheelObj = wheels.ToArray();
        cube.AddComponent<Simulation.WheelColliderNodeHolder>();
    }

    // The engine's default wheel (0.5 radius, 0.3 travel, for a 1 m cube) scaled to the cube's size.
    static Simulation.WheelColliderData WheelData(GameObject cube, Transform wheel)
    {
        float size = cube.GetComponent<BoxCollider>().size.x;
        return new Simulation.WheelColliderData { wheelObj = wheel, radius = 0.5f * size, suspensionDistance = 0.3f * size };
    }

    // A ski's drag (a force against the robot's motion) by the robot's speed, from the values the ski manager's drag
    // starts from: none at rest, 1 at the ski's intended speed and past it.
    static Simulation.SkiForces SkiForces()
    {
        return new Simulation.SkiForces { stopped = new Simulation.Speed(), intended = new Simulation.Speed { drag = 1f }, full = new Simulation.Speed { drag = 1f } };
    }

    // A leg with its foot, the engine's default leg (its lengths for a 1 m cube) scaled to the cube's size; each
    // kind scales its own lengths beside it.
    static T AddLeg<T>(GameObject cube) where T : Simulation.CubeLegBase
    {
        T leg = cube.AddComponent<T>();
        leg.footIKTransform = new GameObject("foot").transform;
        leg.footIKTransform.SetParent(cube.transform);
        float size = cube.GetComponent<BoxCollider>().size.x;
        leg.maxLegLength *= size;
        leg.validLegRadius *= size;
        leg.animationHeight *= size;
        Simulation.MechLegMovementData movement = leg.legMovement;
        movement.idealHeight *= size;
        movement.idealCrouchingHeight *= size;
        movement.idealHeightRange *= size;
        movement.idealSlideHeight *= size;
        movement.jumpHeight *= size;
        movement.maxBobHeight *= size;
        return leg;
    }
}
