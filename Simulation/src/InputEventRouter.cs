/*
 * Routes button presses, read from PlayerInput on each Execute call, to the input components that
 * registered for them. RegisterComponent subscribes a component to every event that matches an
 * interface it implements, and UnregisterComponent removes the same subscriptions. A component can
 * therefore receive several kinds of input.
 */
using System;
using Svelto.ES.Legacy;

internal sealed class InputEventRouter : IInputPlugin, IComponent
{
    private event Action<bool> toggleInput;
    private event Action resetInput;
    private event Action actionInput;
    private event Action firstOption;
    private event Action secondOption;
    private event Action thirdOption;
    private event Action fourthOption;

    /// <summary>
    /// Each event starts with an empty handler, so Execute can raise it with no subscribers and
    /// without a null check.
    /// </summary>
    public InputEventRouter()
    {
        toggleInput = pressed => { };
        resetInput = () => { };
        actionInput = () => { };
        firstOption = () => { };
        secondOption = () => { };
        thirdOption = () => { };
        fourthOption = () => { };
    }

    /// <summary>
    /// Registering the same component twice subscribes it twice, and it then gets each input twice
    /// until it is unregistered twice.
    /// </summary>
    public void RegisterComponent(IInputComponent component)
    {
        if(component is InputComponentBase2)
        {
            toggleInput += (component as InputComponentBase2).OnToggle;
        }
        if(component is IActionInput)
        {
            actionInput += (component as IActionInput).OnAction;
        }
        if(component is IInputResetter)
        {
            resetInput += (component as IInputResetter).ResetInput;
        }
        if(component is IFirstOptionInput)
        {
            firstOption += (component as IFirstOptionInput).OnFirstOption;
        }
        if(component is ISecondOptionInput)
        {
            secondOption += (component as ISecondOptionInput).OnSecondOption;
        }
        if(component is IThirdOptionInput)
        {
            thirdOption += (component as IThirdOptionInput).OnThirdOption;
        }
        if(component is IFourthOptionInput)
        {
            fourthOption += (component as IFourthOptionInput).OnFourthOption;
        }
    }

    /// <summary>
    /// Unsubscribing works with a freshly built method-group delegate because delegates match by
    /// target and method.
    /// </summary>
    public void UnregisterComponent(IInputComponent component)
    {
        if(component is InputComponentBase2)
        {
            toggleInput -= (component as InputComponentBase2).OnToggle;
        }
        if(component is IActionInput)
        {
            actionInput -= (component as IActionInput).OnAction;
        }
        if(component is IInputResetter)
        {
            resetInput -= (component as IInputResetter).ResetInput;
        }
        if(component is IFirstOptionInput)
        {
            firstOption -= (component as IFirstOptionInput).OnFirstOption;
        }
        if(component is ISecondOptionInput)
        {
            secondOption -= (component as ISecondOptionInput).OnSecondOption;
        }
        if(component is IThirdOptionInput)
        {
            thirdOption -= (component as IThirdOptionInput).OnThirdOption;
        }
        if(component is IFourthOptionInput)
        {
            fourthOption -= (component as IFourthOptionInput).OnFourthOption;
        }
    }

    public void Execute()
    {
        // The toggle reports true on the frame the button goes down and false on the frame it is
        // released. When neither happens, it is not raised.
        if(PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700118661)))
        {
            toggleInput(true);
        }
        else if(PlayerInput.GetInstance().GetButtonUp(ResourceStrings.Lookup(-700118661)))
        {
            toggleInput(false);
        }
        // The action button is checked on its own, so it can fire in the same frame as the toggle
        // or an option.
        if(PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700114595)))
        {
            actionInput();
        }
        // Reset and the four options form one else-if chain, so only the first pressed button in
        // this order is raised per frame. Pressing reset and the first option together raises only
        // reset.
        if(PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700114615)))
        {
            resetInput();
        }
        else if(PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700114266)))
        {
            firstOption();
        }
        else if(PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700114283)))
        {
            secondOption();
        }
        else if(PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700114289)))
        {
            thirdOption();
        }
        else if(PlayerInput.GetInstance().GetButtonDown(ResourceStrings.Lookup(-700114580)))
        {
            fourthOption();
        }
    }
}
