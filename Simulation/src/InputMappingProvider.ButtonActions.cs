using System.Collections.Generic;
using Rewired;

internal sealed partial class InputMappingProvider
{
    /// <summary>
    /// The rebindable actions of each action category, keyed by the category's index. Each action
    /// gets entries for the first three user-assignable map categories of the keyboard (fps,
    /// voyager, driver); an axis gets them once per pole, since its halves are bound apart.
    /// </summary>
    public Dictionary<int, ButtonActionMap> GetButtonActionsAsColated()
    {
        var collated = new Dictionary<int, ButtonActionMap>();
        var mapCategories = new List<InputMapCategory>();
        foreach (InputMapCategory category in ReInput.mapping.MapCategories)
        {
            if (category.userAssignable)
            {
                mapCategories.Add(category);
            }
        }

        ControllerMap fps = GetKeyboardMap(mapCategories, 0);
        ControllerMap voyager = GetKeyboardMap(mapCategories, 1);
        ControllerMap driver = GetKeyboardMap(mapCategories, 2);

        foreach (InputCategory actionCategory in ReInput.mapping.ActionCategories)
        {
            var map = new ButtonActionMap();
            map.catecoryId = actionCategory.id;
            map.categoryName = actionCategory.name;
            foreach (InputAction action in ReInput.mapping.ActionsInCategory(actionCategory.id))
            {
                if (action.type == InputActionType.Axis)
                {
                    FillInButtonActionMap(ref map, fps, voyager, driver, action, Pole.Positive);
                    FillInButtonActionMap(ref map, fps, voyager, driver, action, Pole.Negative);
                }
                else
                {
                    FillInButtonActionMap(ref map, fps, voyager, driver, action, true);
                }
            }
            collated.Add(collated.Count, map);
        }

        return collated;
    }

    ControllerMap GetKeyboardMap(List<InputMapCategory> mapCategories, int index)
    {
        return index < mapCategories.Count ? GetControllerMapForAction(ControllerType.Keyboard, mapCategories[index].name) : null;
    }

    /// <summary>
    /// One half of an axis action: the entry is split and bound on the given pole.
    /// </summary>
    ButtonReassignData CreateActionReassignationData(ControllerMap controllerMap, InputAction action, Pole pole)
    {
        IEnumerable<ActionElementMap> elementMap = null;

        if(controllerMap != null)
            elementMap = controllerMap.GetElementMapsWithAction(action.id);

        return new ButtonReassignData(action.id, action.descriptiveName, pole, elementMap, controllerMap, action.type, false);
    }
}
