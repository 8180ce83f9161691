/*
 * Reads control names and action maps from Rewired for player id 0. The button-name lists give
 * each axis two entries with different looked-up suffixes, so an axis can be listed alongside
 * plain buttons. The FillInButtonActionMap overloads build one reassignment entry each for the
 * fps, voyager and driver maps and append them in that order under consecutive integer keys.
 * ToControllerType maps the game's input type to a Rewired controller type.
 */
using System.Collections.Generic;
using Rewired;
using Svelto.DataStructures;

internal sealed partial class InputMappingProvider
{
    public InputMappingProvider()
    {
    }

    public FasterList<string> GetMouseAxisNames()
    {
        // Only the player with id 0 is read, so controllers assigned to other players never
        // appear.
        Player player = ReInput.players.GetPlayer(0);
        var returnedList = new FasterList<string>();

        // Only axis elements are listed here, while GetMouseButtonNames lists every element, axes
        // included.
        for (int i = 0; i < player.controllers.Mouse.AxisElementIdentifiers.Count; i++)
        {
            returnedList.Add(player.controllers.Mouse.AxisElementIdentifiers[i].name);
        }

        return returnedList;
    }

    public FasterList<string> GetMouseButtonNames()
    {
        Player player = ReInput.players.GetPlayer(0);
        var returnedList = new FasterList<string>();

        for (int i = 0; i < player.controllers.Mouse.ElementIdentifiers.Count; i++)
        {
            // Each axis gets two names, one per suffix, so a mouse with 2 axes and 3 buttons
            // yields 7 names.
            if(player.controllers.Mouse.ElementIdentifiers[i].elementType == ControllerElementType.Axis)
            {
                returnedList.Add(player.controllers.Mouse.ElementIdentifiers[i].name + ResourceStrings.Lookup(-700103909));

                returnedList.Add(player.controllers.Mouse.ElementIdentifiers[i].name + ResourceStrings.Lookup(-700103936));
            }
            else
                returnedList.Add(player.controllers.Mouse.ElementIdentifiers[i].name);
        }

        return returnedList;
    }

    public FasterList<string> GetJoystickAxisNames()
    {
        Player player = ReInput.players.GetPlayer(0);
        var returnedList = new FasterList<string>();

        // Names from every joystick assigned to the player are concatenated in joystick order
        // without de-duplication, so two identical pads list each name twice.
        for (int i = 0; i < player.controllers.Joysticks.Count; i++)
        {
            for (int j = 0; j < player.controllers.Joysticks[i].AxisElementIdentifiers.Count; j++)
            {
                returnedList.Add(player.controllers.Joysticks[i].AxisElementIdentifiers[j].name);
            }
        }

        return returnedList;
    }

    public FasterList<string> GetJoystickButtonNames()
    {
        Player player = ReInput.players.GetPlayer(0);
        var returnedList = new FasterList<string>();

        for (int i = 0; i < player.controllers.Joysticks.Count; i++)
        {
            for (int j = 0; j < player.controllers.Joysticks[i].ElementIdentifiers.Count; j++)
            {
                // Axes are split as in the mouse list, so a pad with 4 axes and 10 buttons adds 18
                // names.
                if(player.controllers.Joysticks[i].ElementIdentifiers[j].elementType == ControllerElementType.Axis)
                {
                    returnedList.Add(player.controllers.Joysticks[i].ElementIdentifiers[j].name + ResourceStrings.Lookup(-700103909));

                    returnedList.Add(player.controllers.Joysticks[i].ElementIdentifiers[j].name + ResourceStrings.Lookup(-700103936));
                }
                else
                    returnedList.Add(player.controllers.Joysticks[i].ElementIdentifiers[j].name);
            }
        }

        return returnedList;
    }

    ControllerMap GetControllerMapForAction(ControllerType type, string name)
    {
        Player player = ReInput.players.GetPlayer(0);

        // The lookup uses controller id 0 and the given category name.
        return player.controllers.maps.GetFirstMapInCategory(type, 0, name);
    }

    void FillInButtonActionMap(ref ButtonActionMap map, ControllerMap fps, ControllerMap voyager, ControllerMap driver, InputAction action, bool isSorted)
    {
        ButtonReassignData fpsMap = CreateActionReassignationData(fps, action, isSorted);
        ButtonReassignData voyagerMap = CreateActionReassignationData(voyager, action, isSorted);
        ButtonReassignData driverMap = CreateActionReassignationData(driver, action, isSorted);

        // Keys are the current count, so one call on an empty map gives fps 0, voyager 1 and
        // driver 2, and the next call continues at 3.
        map.map.Add(map.map.Count, fpsMap);
        map.map.Add(map.map.Count, voyagerMap);
        map.map.Add(map.map.Count, driverMap);
    }

    /// <summary>
    /// Entries are appended in the same fps, voyager, driver order and key scheme as the overload
    /// above.
    /// </summary>
    void FillInButtonActionMap(ref ButtonActionMap map, ControllerMap fps, ControllerMap voyager, ControllerMap driver, InputAction action, Pole pole)
    {
        ButtonReassignData fpsMap = CreateActionReassignationData(fps, action, pole);
        ButtonReassignData voyagerMap = CreateActionReassignationData(voyager, action, pole);
        ButtonReassignData driverMap = CreateActionReassignationData(driver, action, pole);

        map.map.Add(map.map.Count, fpsMap);
        map.map.Add(map.map.Count, voyagerMap);
        map.map.Add(map.map.Count, driverMap);
    }

    ButtonReassignData CreateActionReassignationData(ControllerMap controllerMap, InputAction action, bool isSorted)
    {
        // A null controller map leaves elementMap null, so the entry is still built from the
        // action's data but with no bound elements.
        IEnumerable<ActionElementMap> elementMap = null;

        if(controllerMap != null)
            elementMap = controllerMap.GetElementMapsWithAction(action.id);

        // This overload always uses Pole.Positive.
        return new ButtonReassignData(action.id, action.descriptiveName, Pole.Positive, elementMap, controllerMap, action.type, isSorted);
    }

    public static ControllerType ToControllerType(InputAssignmentButton.InputType inputType)
    {
        switch (inputType)
        {
            case InputAssignmentButton.InputType.Keyboard:
                return ControllerType.Keyboard;
            case InputAssignmentButton.InputType.Mouse:
                return ControllerType.Mouse;
            case InputAssignmentButton.InputType.Joypad:
                return ControllerType.Joystick;
            // Unknown input types fall back to the keyboard, the same result as Keyboard itself.
            default:
                return ControllerType.Keyboard;
        }
    }
}
