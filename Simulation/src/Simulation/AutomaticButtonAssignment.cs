using System;
using System.Collections.Generic;
using UnityEngine;
using Svelto.DataStructures;

namespace Simulation
{
    /// <summary>
    /// This class is used to give default values to the panel buttons of a cube, once a member has been placed in a mech.
    /// I moved the code into a separate class for ease of structure and to prevent unneeded inheritance.
    /// </summary>
    public sealed class AutomaticButtonAssignment
    {
        /// <summary>
        /// Facing tests count an axis as aligned only when its dot product with a world axis passes
        /// 0.9, so tilted parts keep whatever the branch before left them.
        /// </summary>
        private const float threshold = 0.9f;

        /// <summary>
        /// Shared scratch fields reused by every pass; each method reloads them before reading, so
        /// values never carry meaning between calls.
        /// </summary>
        private CubeGridLocation controlLocation;
        private Byte3 gridLocation = Byte3.zero;

        /// <summary>
        /// Assigns default control directions to the movement parts of a mech according to both their facing direction and
        /// their relative position on the mech.
        /// </summary>
        public void PopulateCubeControls(FasterList<Transform> classComponents)
        {
            // Each pass works only on its own part type and resets nothing shared, so the order
            // here only matters for the scratch fields, which each pass sets before use.
            AssignWheelDirections(classComponents);
            AssignTankTrackDirections(classComponents);
            AssignJetDirections(classComponents);
            AssignHoverBladeDirections(classComponents);
            AssignLegDirections(classComponents);
            AssignAerofoilDirections(classComponents);
            AssignSkiDirections(classComponents);
            AssignRotorDirections(classComponents);
        }

        private void AssignWheelDirections(FasterList<Transform> classComponents)
        {
            List<CubeWheel> wheelList = CreateWheelList(classComponents);
            List<CubeWheel> backWheel = new List<CubeWheel>(), steerWheel = new List<CubeWheel>();
            // -Int3.one marks "no part seen yet"; with no wheels every extreme stays -1 and the
            // centre works out as (-1 + -1) / 2 = -1.
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;
            Int3 minSteerWheel = -Int3.one, maxSteerWheel = -Int3.one;
            Int3 minSteerableLocation = -Int3.one, maxSteerableLocation = -Int3.one;

            foreach (CubeWheel currentWheel in wheelList)
            {
                if (currentWheel.cubeInput == null)
                    continue;

                // Reset before toggling, because ToggleDirection flips state and calling this
                // twice would otherwise undo the earlier defaults.
                currentWheel.cubeInput.Reset();

                controlLocation = currentWheel.GetComponent<CubeGridLocation>();
                gridLocation = controlLocation.gridLocation;

                backWheel.Add(currentWheel);
                // minSteerWheel and maxSteerWheel collect every wheel with input, not only
                // steerable ones; the steering pass compares against the whole wheel spread.
                CalculateMinMaxGridLocations(ref minSteerWheel, ref maxSteerWheel, gridLocation); //Calculates the location extremes of all the wheels.

                if (currentWheel.steerable == true)
                {
                    steerWheel.Add(currentWheel);
                    CalculateMinMaxGridLocations(ref minSteerableLocation, ref maxSteerableLocation, gridLocation); 
                }
                //Default the wheels front/back facing assignment. We do this by creating a line down the centre of the vehicle assuming it is symmetrical.
                //It calculates the exact centre by using the min and max locations of the wheels and then cuts the average of both of them.
                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, gridLocation);
            }
            // Despite the name this is the midpoint along z, e.g. wheels at z 2 and 9 give (2 + 9)
            // / 2 = 5 with integer division rounding toward zero.
            int gradientX = (minLocation.z + maxLocation.z) / 2;

            // Only wheels with input were added to backWheel, so cubeInput is never null here.
            foreach (CubeWheel currentWheel in backWheel)
            {
                //Sets all the wheel directions x-axis up to forward to face forward and all wheels x-axis up to right to face sideways.
                //It's not very accurate but it doesn't now need to be either.
                if (Vector3.Dot(currentWheel.T.up, Vector3.right) > 0.5f ||
                    Vector3.Dot(currentWheel.T.up, Vector3.forward) > 0.5f)
                    currentWheel.cubeInput.ToggleDirection(true, false);
            }

            #region Auto Steer wheels
            // A wheel can get ToggleDirection(false, true) from both the position check and the
            // facing check below; two toggles of the same flag cancel out.
            foreach (CubeWheel currentWheel in steerWheel)
            {
                controlLocation = currentWheel.GetComponent<CubeGridLocation>();
                gridLocation = controlLocation.gridLocation;

                //Back most steering wheels always steer in the opposite direction.
                if (gridLocation.z < minSteerWheel.z && backWheel.Count > 0)
                    currentWheel.cubeInput.ToggleDirection(false, true);
                //If the wheel in question is the back most wheel then it steers in the opposite direction
                //We don't want to do this if it's the only wheel though because it messed with the mech's turning
                else if (gridLocation.z <= maxSteerWheel.z || backWheel.Count == 0)
                {
                    //If the middle wheel is at the center of the mech then it doesn't need to steer and so is not assigned toggleable direction.
                    //Otherwise it steers in the opposite direction.
                    if (gridLocation.z < gradientX)
                        currentWheel.cubeInput.ToggleDirection(false, true);
                }

                //Forward steering wheels always steer normally.
                if (Vector3.Dot(currentWheel.T.forward, Vector3.right) > 0.5f ||
                    Vector3.Dot(currentWheel.T.forward, Vector3.forward) > 0.5f)
                    currentWheel.cubeInput.ToggleDirection(false, true);
            }
            #endregion
        }
        
        private void AssignTankTrackDirections(FasterList<Transform> classComponents)
        {
            List<CubeTankTrack> trackList = CreateTankTrackList(classComponents);
            int gridXCentre;
            bool extentCheck;
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;
            Vector3 necessarySideDirection = Vector3.right;

            foreach (CubeTankTrack currentTrack in trackList)
            {
                if (currentTrack.cubeInput == null)
                    continue;

                currentTrack.cubeInput.Reset();

                //Here we automatically set the x input direction for all the tank tracks
                controlLocation = currentTrack.GetComponent<CubeGridLocation>();
                // The track's grid cell is shifted along its up axis by distanceToCentreLine so
                // sides are measured from the track's centre line rather than its anchor cube.
                gridLocation = controlLocation.gridLocation + (Byte3)new Int3(currentTrack.CachedTransform.up * currentTrack.distanceToCentreLine);

                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, gridLocation);

                TankTrackGraphics graphics = currentTrack.GetComponent<TankTrackGraphics>();
                // Scroll direction is +1 or -1 from which way the track's up axis points along
                // world x; Mathf.Sign returns 1 when the dot is exactly zero.
                graphics.wheelScrollScale = Mathf.Sign(Vector3.Dot(currentTrack.CachedTransform.up, necessarySideDirection));
            }
            // Integer midpoint along x, e.g. extremes 3 and 10 give 6.
            gridXCentre = (minLocation.x + maxLocation.x) / 2;

            //We go through the same cycle for the cube type. We don't want to work with data we haven't figured out first.
            foreach (CubeTankTrack currentTrack in trackList)
            {
                // Tracks without input are not skipped here, so they also get a machineSide from
                // extremes they did not help build.
                controlLocation = currentTrack.GetComponent<CubeGridLocation>();
                gridLocation = controlLocation.gridLocation + (Byte3)new Int3(currentTrack.CachedTransform.up * currentTrack.distanceToCentreLine);

                //If the gridLocation x value = one the above extreme x values then we know that it's an outside track.
                extentCheck = gridLocation.x == minLocation.x || gridLocation.x == maxLocation.x;
                // A track counts as outboard when it sits at an x extreme off centre or more than
                // one cell from centre; the one-cell band keeps middle tracks as center.
                if ((gridLocation.x > gridXCentre && extentCheck) || gridLocation.x > gridXCentre + 1) //If track is outboard on right of machine
                    currentTrack.machineSide = CubeTankTrack.MachineSide.right;
                else if ((gridLocation.x < gridXCentre && extentCheck) || gridLocation.x < gridXCentre - 1)
                    currentTrack.machineSide = CubeTankTrack.MachineSide.left;
                else
                    currentTrack.machineSide = CubeTankTrack.MachineSide.center;
            }
        }

        private void AssignJetDirections(FasterList<Transform> classComponents)
        {
            List<CubeJet> jetList = CreateJetList(classComponents); 
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;
            int gridZCentre;
            float gridXCentre;

            foreach (CubeJet currentJet in jetList)
            {
                if (currentJet.cubeInput == null) //If the jet has no direction then don't assign any value to it.
                    continue;

                controlLocation = currentJet.GetComponent<CubeGridLocation>();

                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, controlLocation.gridLocation);
            }
            // With no jets that have input both centres stay at -1, and every jet then counts as
            // at or past the z centre.
            gridZCentre = (minLocation.z + maxLocation.z) / 2;
            // The x centre keeps the half step as a float; it is passed on but
            // FaceDirectionCalculations only compares z.
            gridXCentre = (minLocation.x + maxLocation.x) * 0.5f;

            foreach (CubeJet currentJet in jetList)
                FaceDirectionCalculations(currentJet, gridZCentre, gridXCentre);
        }

        /// <summary>
        /// Front and back win over up and down, which win over sideways; a jet matching none of
        /// them keeps its previous FacingDirection.
        /// </summary>
        private void FaceDirectionCalculations(CubeJet currentJet, int gridZCentre, float gridXCentre)
        {
            controlLocation = currentJet.GetComponent<CubeGridLocation>();
            gridLocation = controlLocation.gridLocation;

            float forwardFacing = Vector3.Dot(currentJet.CachedTransform.forward, Vector3.forward);
            float rightFacing = Vector3.Dot(currentJet.CachedTransform.forward, Vector3.right);
            float upFacing = Vector3.Dot(currentJet.CachedTransform.forward, Vector3.up);

            if (forwardFacing > threshold) //If the facing direction is forward
                currentJet.FacingDirection = CubeFace.Front;
            else if (forwardFacing < -threshold) //If the facing direction is backwards
                currentJet.FacingDirection = CubeFace.Back;
            else if (upFacing > threshold)
                currentJet.FacingDirection = CubeFace.Up;
            else if (upFacing < -threshold)
                currentJet.FacingDirection = CubeFace.Down;
            else if (rightFacing > threshold) //If the facing direction is to the right
            {
                // Jets behind the z centre get the mirrored side so front and rear sideways jets
                // push in opposite senses for turning.
                if (gridLocation.z >= gridZCentre)
                    currentJet.FacingDirection = CubeFace.Right;
                else
                    currentJet.FacingDirection = CubeFace.Left;
            }
            else if (rightFacing < -threshold)
            {
                if (gridLocation.z >= gridZCentre)
                    currentJet.FacingDirection = CubeFace.Left;
                else
                    currentJet.FacingDirection = CubeFace.Right;
            }
        }

        //Calculates the highest and lowest locations of a vehicle and then organises them.
        private void CalculateMinMaxGridLocations(ref Int3 minGridLocation, ref Int3 maxGridLocation, Byte3 gridLocation)
        {
            // The first location seeds both extremes; y is never tracked, so y of the results
            // stays -1.
            if (minGridLocation == -Int3.one)
            {
                minGridLocation.x = maxGridLocation.x = gridLocation.x;
                minGridLocation.z = maxGridLocation.z = gridLocation.z;
            }
            else
            {
                minGridLocation.z = Mathf.Min(minGridLocation.z, gridLocation.z);
                maxGridLocation.z = Mathf.Max(maxGridLocation.z, gridLocation.z);
                // The x extremes are kept with Max into min and Min into max, so after seeding
                // minGridLocation.x can exceed maxGridLocation.x; midpoints using both stay the
                // same either way.
                minGridLocation.x = Mathf.Max(minGridLocation.x, gridLocation.x); 
                maxGridLocation.x = Mathf.Min(maxGridLocation.x, gridLocation.x);
            }
        }
        
        #region FasterList Creations
        /// <summary>
        /// The lists keep the order of classComponents, so equal-position ties are resolved by that
        /// order.
        /// </summary>
        private List<CubeWheel> CreateWheelList(FasterList<Transform> classComponents)
        {
            CubeWheel legacyWheel = null;
            List<CubeWheel> wheel = new List<CubeWheel>();

            foreach (Transform bolt in classComponents)
            {
                legacyWheel = bolt.GetComponent<CubeWheel>();

                if (legacyWheel == null)
                    continue;

                wheel.Add(legacyWheel); //Adds the wheel to the list of wheels.
            }
            return wheel;
        }

        private List<CubeTankTrack> CreateTankTrackList(FasterList<Transform> classComponents)
        {
            CubeTankTrack cubeTankTrack = null;
            List<CubeTankTrack> trackList = new List<CubeTankTrack>();
            foreach (Transform bolt in classComponents)
            {
                cubeTankTrack = bolt.GetComponent<CubeTankTrack>();
                if (cubeTankTrack == null)
                    continue;
                trackList.Add(cubeTankTrack);
            }
            return trackList;
        }

        private List<CubeJet> CreateJetList(FasterList<Transform> classComponents)
        {
            CubeJet cubeJet = null;
            List<CubeJet> jetList = new List<CubeJet>();

            foreach (Transform bolt in classComponents)
            {
                cubeJet = bolt.GetComponent<CubeJet>();

                if (cubeJet == null)
                    continue;

                jetList.Add(cubeJet);
            }
            return jetList;
        }

        private List<CubeHoverBlade> CreateHoverBladeList(FasterList<Transform> classComponents)
        {
            CubeHoverBlade cubeHoverBlade = null;
            List<CubeHoverBlade> bladeList = new List<CubeHoverBlade>();

            foreach (Transform bolt in classComponents)
            {
                cubeHoverBlade = bolt.GetComponent<CubeHoverBlade>();

                if (cubeHoverBlade == null)
                    continue;

                bladeList.Add(cubeHoverBlade);
            }
            return bladeList;
        }

        private List<CubeLeg> CreateLeftLegList(FasterList<Transform> classComponents)
        {
            CubeLeg cubeLeg = null;
            List<CubeLeg> legList = new List<CubeLeg>();

            foreach (Transform bolt in classComponents)
            {
                cubeLeg = bolt.GetComponent<CubeLeg>();

                if (cubeLeg == null)
                    continue;

                // Cached values are refreshed before the sort because the sort and grouping read
                // position.
                cubeLeg.UpdateCachedValues();
                legList.Add(cubeLeg);
            }
            // Legs are sorted by z so GraphicSorting can walk equal-z rows in order.
            legList.Sort((CubeLeg x, CubeLeg b) => { return x.position.z.CompareTo(b.position.z); });
            
            return legList;
        }

        private List<CubeMechLeg> CreateMechLegList(FasterList<Transform> classComponents)
        {
            CubeMechLeg cubeMechLeg = null;
            List<CubeMechLeg> mechLegList = new List<CubeMechLeg>();

            foreach (Transform bolt in classComponents)
            {
                cubeMechLeg = bolt.GetComponent<CubeMechLeg>();

                if (cubeMechLeg == null)
                    continue;

                cubeMechLeg.UpdateCachedValues();
                mechLegList.Add(cubeMechLeg);
            }
            mechLegList.Sort(CompareMechLegPosition);

            return mechLegList;
        }

        private List<CubeAerofoil> CreateAerofoilList(FasterList<Transform> classComponents)
        {
            CubeAerofoil cubeAerofoil = null;
            List<CubeAerofoil> aerofoilList = new List<CubeAerofoil>();

            foreach (Transform bolt in classComponents)
            {
                cubeAerofoil = bolt.GetComponent<CubeAerofoil>();

                if (cubeAerofoil == null)
                    continue;

                aerofoilList.Add(cubeAerofoil);
            }
            return aerofoilList;
        }
        private List<CubeSki> CreateSkiList(FasterList<Transform> classComponents)
        {
            CubeSki cubeSki = null;
            List<CubeSki> skiList = new List<CubeSki>();

            foreach (Transform bolt in classComponents)
            {
                cubeSki = bolt.GetComponent<CubeSki>();

                if (cubeSki == null)
                    continue;

                skiList.Add(cubeSki);
            }
            return skiList;
        }

        private List<CubeRotor> CreateRotorList(FasterList<Transform> classComponents)
        {
            CubeRotor cubeRotor = null;
            List<CubeRotor> rotorList = new List<CubeRotor>();

            foreach (Transform bolt in classComponents)
            {
                cubeRotor = bolt.GetComponent<CubeRotor>();

                if (cubeRotor == null)
                    continue;

                rotorList.Add(cubeRotor);
            }
            return rotorList;
        }
        #endregion

        private void AssignHoverBladeDirections(FasterList<Transform> classComponents)
        {
            List<CubeHoverBlade> bladeList = CreateHoverBladeList(classComponents);
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;

            foreach (CubeHoverBlade currentBlade in bladeList)
            {
                if (currentBlade.cubeInput == null)
                    continue;

                controlLocation = currentBlade.GetComponent<CubeGridLocation>();

                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, controlLocation.gridLocation);
            }
        }

        private void AssignMechLegDirections(FasterList<Transform> classComponents)
        {
            // Nothing calls this from PopulateCubeControls; mech leg graphics are sorted inside
            // AssignLegDirections instead.
            List<CubeMechLeg> mechleg = CreateMechLegList(classComponents);
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;

            foreach (CubeMechLeg currentMechLeg in mechleg)
            {
                controlLocation = currentMechLeg.GetComponent<CubeGridLocation>();

                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, controlLocation.gridLocation);
            }
            SortMechLegGraphics(mechleg);
        }
        
        private void AssignLegDirections(FasterList<Transform> classComponents)
        {
            //Variables
            List<CubeLeg> leftLeg = CreateLeftLegList(classComponents);
            // Mech legs get graphics groups and the face they point to; they take no part in the leg z centre below.
            List<CubeMechLeg> mechleg = CreateMechLegList(classComponents);

            int gradientZ;
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;

            foreach (CubeLeg currentLeg in leftLeg)
            {
                controlLocation = currentLeg.GetComponent<CubeGridLocation>();

                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, controlLocation.gridLocation);
            }
            // Graphics groups are set before orientation; the two steps write different data so
            // their order is free.
            GraphicSorting(leftLeg);
            SortMechLegGraphics(mechleg);
            gradientZ = (minLocation.z + maxLocation.z) / 2;

            foreach (CubeLeg currentLeg in leftLeg)
                AssignLegOrientation(currentLeg, gradientZ);

            foreach (CubeMechLeg currentMechLeg in mechleg)
                currentMechLeg.legData.SetFace(BoundsCalculator.DirectionToFaceOrOther(currentMechLeg.forward));
        }

        /// <summary>
        /// Walks rows of legs at the same z (within 0.001) from back to front, giving each leg
        /// group 0 or 1 in turn and reversing the row order each time so neighbours alternate like
        /// a gait.
        /// </summary>
        private void GraphicSorting(List<CubeLeg> leftLegs)
        {
            List<CubeLeg> iterList;
            int counter = 0, index, iter, z;
            bool forwardSorting = true, middleCase = false;

            iterList = new List<CubeLeg>();
            for (index = 0; index < leftLegs.Count; index++)
            {
                // Relies on leftLegs being sorted by z; unsorted input would split one row into
                // several.
                float legPos = leftLegs[index].position.z;

                iterList.Clear();
                for (iter = index; iter < leftLegs.Count; iter++)
                {
                    Vector3 newLegPos = leftLegs[iter].position;
                    // The first test is always true since an absolute value is never below zero;
                    // only the 0.001 bound decides.
                    if (Mathf.Abs(newLegPos.z - legPos) > -0.001f && Mathf.Abs(newLegPos.z - legPos) < 0.001f)
                        iterList.Add(leftLegs[iter]);
                    else
                        break;
                }

                iterList.Sort((x, b) => { return x.position.x.CompareTo(b.position.x); });
                if (forwardSorting) //If the legs are being sorted frontwards
                {
                    for (z = 0; z < iterList.Count; z++)
                    {
                        iterList[z].legGraphics.Index = counter;
                        if (++counter > 1) //We reset the counter if we reach the maximum limit
                            counter = 0;
                    }
                }
                else //They're going backwards
                {
                    for (int reverseZ = iterList.Count - 1; reverseZ >= 0; reverseZ--)
                    {
                        iterList[reverseZ].legGraphics.Index = counter;
                        if (++counter > 1) //We reset the counter if we reach the maximum limit
                            counter = 0;
                    }
                }

                // A row of one leg flips direction only every second time, so a lone centre leg
                // does not break the alternation of the rows around it.
                if (middleCase || iterList.Count > 1) //Middle case indicates that we've met a leg who has a z location of zero
                { //We also switch the direction if it's not the first iteration
                    forwardSorting = !forwardSorting;
                    middleCase = false;
                } //This is the first iteration and we have a leg with a z location of zero
                else
                    middleCase = true;

                // Skips the rest of the current row; iterList always holds at least the leg at
                // index, so this never moves backwards.
                index += iterList.Count - 1; //We don't need to check locations that we have already iterated through
            }
        }

        private void SortMechLegGraphics(List<CubeMechLeg> mechLegs)
        {
            int counter = 0, z, reverseZ, groupMaxMembers;
            bool forwardSorting = true, middleCase = false;
            List<CubeMechLeg> iterationList;

            groupMaxMembers = 0;
            // With exactly three mech legs the counter cycles 0, 1, 2 so each leg gets its own
            // group; otherwise it cycles 0 and 1 like CubeLeg.
            if(mechLegs.Count == 3)
                groupMaxMembers = 2;
            else
                groupMaxMembers = 1;

            iterationList = new List<CubeMechLeg>();
            for (int i = 0; i < mechLegs.Count; i++)
            {
                float mechLegPos = mechLegs[i].position.z;

                iterationList.Clear();
                for (int iter = i; iter < mechLegs.Count; iter++)
                {
                    Vector3 newMechLegPos = mechLegs[iter].position;
                    if (Mathf.Abs(newMechLegPos.z - mechLegPos) > -0.001f && Mathf.Abs(newMechLegPos.z - mechLegPos) < 0.001f)
                        iterationList.Add(mechLegs[iter]);
                    else
                        break;
                }

                iterationList.Sort((x, b) => { return x.position.x.CompareTo(b.position.x); });
                if (forwardSorting) //If the legs are being sorted frontwards
                {
                    for (z = 0; z < iterationList.Count; z++)
                    {
                        iterationList[z].legGraphics.Index = counter;
                        if (++counter > groupMaxMembers) //We reset the counter if we reach the maximum limit
                            counter = 0;
                    }
                }
                else //They're going backwards
                {
                    for (reverseZ = iterationList.Count - 1; reverseZ >= 0; reverseZ--)
                    {
                        iterationList[reverseZ].legGraphics.Index = counter;
                        if (++counter > groupMaxMembers) //We reset the counter if we reach the maximum limit
                            counter = 0;
                    }
                }

                if (middleCase || iterationList.Count > 1) //Middle case indicates that we've met a leg who has a z location of zero
                { //We also switch the direction if it's not the first iteration
                    forwardSorting = !forwardSorting;
                    middleCase = false;
                } //This is the first iteration and we have a leg with a z location of zero
                else
                    middleCase = true;

                i += iterationList.Count - 1; //We don't need to check locations that we have already iterated through
            }
        }

        //Assigns the orientation of a leg. Some legs can have their back facing the front direction of the mech without actually being on a different side of the mech.
        private void AssignLegOrientation(CubeLeg currentLeg, int gradientZ)
        {
            float forwardFacing, rightFacing, upFacing;

            controlLocation = currentLeg.GetComponent<CubeGridLocation>();
            gridLocation = controlLocation.gridLocation;

            forwardFacing = Vector3.Dot(currentLeg.forward, Vector3.forward);
            rightFacing = Vector3.Dot(currentLeg.forward, Vector3.right);
            upFacing = Vector3.Dot(currentLeg.forward, Vector3.up);

            if (upFacing > threshold)
                currentLeg.legData.SetCurrentFace(CubeFace.Up);
            else if (upFacing < -threshold)
                currentLeg.legData.SetCurrentFace(CubeFace.Down);
            else if (forwardFacing > threshold) //If the facing direction is forward
            {
                currentLeg.legData.SetCurrentFace(CubeFace.Front);
                // Legs behind the z centre are marked opposite so front and rear feet step out of
                // phase.
                if (gridLocation.z >= gradientZ)
                    currentLeg.legData.isFlipped = false;
                else
                    currentLeg.legData.isFlipped = true;
            }
            else if (forwardFacing < -threshold) //If the facing direction is backwards
            {
                currentLeg.legData.SetCurrentFace(CubeFace.Back);
                if (gridLocation.z >= gradientZ)
                    currentLeg.legData.isFlipped = false;
                else
                    currentLeg.legData.isFlipped = true;
            }
            else if (rightFacing > threshold)
            {
                currentLeg.legData.SetCurrentFace(CubeFace.Right);
                if (gridLocation.z >= gradientZ)
                    currentLeg.legData.isFlipped = false;
                else
                    currentLeg.legData.isFlipped = true;
            }
            else if (rightFacing < -threshold)
            {
                currentLeg.legData.SetCurrentFace(CubeFace.Left);
                if (gridLocation.z >= gradientZ)
                    currentLeg.legData.isFlipped = false;
                else
                    currentLeg.legData.isFlipped = true;
            }
        }

        private void AssignAerofoilDirections(FasterList<Transform> classComponents)
        {
            var aeroList = CreateAerofoilList(classComponents);
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;
            int gradientZ;

            foreach (CubeAerofoil currentAerofoil in aeroList)
            {
                controlLocation = currentAerofoil.GetComponent<CubeGridLocation>();

                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, controlLocation.gridLocation);
            }
            gradientZ = (minLocation.z + maxLocation.z) / 2;

            foreach (CubeAerofoil currentAerofoil in aeroList)
                AerofoilOrientation(currentAerofoil, gradientZ);
        }

        /// <summary>
        /// A wing whose up axis points sideways gets a y input direction; one whose up axis points
        /// vertically gets an x input direction. The vertical check runs second, so it overwrites
        /// facingDirection if both passed, which the 0.9 threshold rules out for a unit vector.
        /// </summary>
        private void AerofoilOrientation(CubeAerofoil currentAerofoil, int gradientZ)
        {
            float rightDotProduct, upDotProduct;
            float anomylityCheckFloat;
            bool anomylityCheckBool;

            controlLocation = currentAerofoil.GetComponent<CubeGridLocation>();
            gridLocation = controlLocation.gridLocation;

            rightDotProduct = Vector3.Dot(currentAerofoil.transform.up, Vector3.right); //Using the dot product to calculate which way the cube's x-axis is facing
            upDotProduct = Vector3.Dot(currentAerofoil.transform.up, Vector3.up); //Using the dot product to calculate which way the cube's y-axis is facing

            anomylityCheckFloat = rightDotProduct;
            anomylityCheckBool = false;
            if (anomylityCheckFloat > threshold)
            {
                currentAerofoil.facingDirection = CubeFace.Right;
                anomylityCheckBool = true;
            }
            else if (anomylityCheckFloat < -threshold)
            {
                currentAerofoil.facingDirection = CubeFace.Left;
                anomylityCheckBool = true;
            }
            if (anomylityCheckBool)
            {
                // Wings behind the z centre get the inverted input so front and rear surfaces
                // pitch or turn against each other.
                if (gridLocation.z >= gradientZ)
                    currentAerofoil.yInputDir = 1;
                else
                    currentAerofoil.yInputDir = -1;
            }

            anomylityCheckFloat = upDotProduct;
            anomylityCheckBool = false;
            if (anomylityCheckFloat > threshold)
            {
                currentAerofoil.facingDirection = CubeFace.Up;
                anomylityCheckBool = true;
            }
            else if (anomylityCheckFloat < -threshold)
            {
                currentAerofoil.facingDirection = CubeFace.Down;
                anomylityCheckBool = true;
            }
            if (anomylityCheckBool)
            {
                if (gridLocation.z >= gradientZ)
                    currentAerofoil.xInputDir = 1;
                else
                    currentAerofoil.xInputDir = -1;
            }
        }

        private void AssignSkiDirections(FasterList<Transform> classComponents)
        {
            var skiList = CreateSkiList(classComponents);
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;
            int gradientZ;

            foreach (CubeSki currentSki in skiList)
            {
                controlLocation = currentSki.GetComponent<CubeGridLocation>();

                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, controlLocation.gridLocation);
            }
            gradientZ = (minLocation.z + maxLocation.z) / 2;

            foreach (CubeSki currentSki in skiList)
            {
                controlLocation = currentSki.GetComponent<CubeGridLocation>();

                // Skis strictly behind the integer z centre count as back; a ski exactly on the
                // centre counts as front.
                if (controlLocation.gridLocation.z < gradientZ)
                    currentSki.backOfMachine = true;
                else
                    currentSki.backOfMachine = false;
            }
        }
        
        private void AssignRotorDirections(FasterList<Transform> classComponents)
        {
            List<CubeRotor> rotorList = CreateRotorList(classComponents);
            Int3 minLocation = -Int3.one, maxLocation = -Int3.one;
            int gradientZ;

            foreach (CubeRotor currentRotor in rotorList)
            {
                controlLocation = currentRotor.GetComponent<CubeGridLocation>();

                CalculateMinMaxGridLocations(ref minLocation, ref maxLocation, controlLocation.gridLocation);
            }
            gradientZ = (minLocation.z + maxLocation.z) / 2;

            foreach (CubeRotor currentRotor in rotorList)
                RotorDirectionCalculations(currentRotor, gradientZ);
        }

        /// <summary>
        /// dirOfSpinCCW is cleared at the start of each call and only set to true here, so it
        /// reflects the rotor's current position and facing.
        /// </summary>
        private void RotorDirectionCalculations(CubeRotor currentRotor, int gradientZ)
        {
            controlLocation = currentRotor.GetComponent<CubeGridLocation>();
            gridLocation = controlLocation.gridLocation;
            currentRotor.rotorData.dirOfSpinCCW = false;

            float forwardFacing = Vector3.Dot(currentRotor.CachedTransform.up, Vector3.forward);
            float rightFacing = Vector3.Dot(currentRotor.CachedTransform.up, Vector3.right);
            float upFacing = Vector3.Dot(currentRotor.CachedTransform.up, Vector3.up);

            if (forwardFacing > threshold) //If the facing direction is forward
                currentRotor.rotorData.face = CubeFace.Front;
            else if (forwardFacing < -threshold) //If the facing direction is backwards
                currentRotor.rotorData.face = CubeFace.Back;
            else if (upFacing > threshold)
            {
                currentRotor.rotorData.face = CubeFace.Up;
                // Up-facing rotors behind the centre and down-facing rotors at or ahead of it are
                // marked opposite, so the two halves spin against each other.
                if (gridLocation.z < gradientZ)
                    currentRotor.rotorData.dirOfSpinCCW = true;
            }
            else if (upFacing < -threshold)
            {
                currentRotor.rotorData.face = CubeFace.Down;
                if (gridLocation.z >= gradientZ)
                    currentRotor.rotorData.dirOfSpinCCW = true;
            }
            else if (rightFacing > threshold) //If the facing direction is to the right
            {
                if (gridLocation.z >= gradientZ)
                    currentRotor.rotorData.face = CubeFace.Right;
                else
                    currentRotor.rotorData.face = CubeFace.Left;
            }
            else if (rightFacing < -threshold)
            {
                if (gridLocation.z >= gradientZ)
                    currentRotor.rotorData.face = CubeFace.Left;
                else
                    currentRotor.rotorData.face = CubeFace.Right;
            }
        }

        /// <summary>
        /// Sort key for mech legs by z, matching the lambda used for CubeLeg.
        /// </summary>
        private static int CompareMechLegPosition(CubeMechLeg x, CubeMechLeg b)
        {
            return x.position.z.CompareTo(b.position.z);
        }
    }
}
