/*
 * The dialog that asks the player to confirm selling the robot of the current garage slot. Hands
 * itself to the injected presenter once injected; Confirm raises sellSelectedGarageSlotRobot and
 * Cancel closes the dialog.
 */
using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public class SellRobotDialog : MonoBehaviour, IDependencyAware, IChainListener
{
    [Inject]
    internal SellRobotPresenter sellRobotPresenter { private get; set; }

    public event Action sellSelectedGarageSlotRobot = delegate { };

    public void Listen(object token)
    {
        if (token is ButtonType)
        {
            switch ((ButtonType)token)
            {
                case ButtonType.Confirm:
                    sellSelectedGarageSlotRobot();
                    break;
                case ButtonType.Cancel:
                    gameObject.SetActive(false);
                    break;
            }
        }
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        sellRobotPresenter.SetSellDialog(this);
    }

    private void OnDestroy()
    {
        sellRobotPresenter.ClearSellDialog(this);
    }
}
