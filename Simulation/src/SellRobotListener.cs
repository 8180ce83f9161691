/*
 * Links the sell-robot UI to its presenter: after injection it registers with the presenter and
 * unregisters on destroy. A Confirm signal from the chain raises startSellRobot, and the presenter
 * can enable or disable the sell button. OnDestroy calls the presenter directly, so injection must
 * have happened first.
 */
using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

public class SellRobotListener : MonoBehaviour, IDependencyAware, IChainListener
{
    private SellRobotPresenter _sellRobotPresenter;

    [Inject]
    internal SellRobotPresenter sellRobotPresenter
    {
        get { return _sellRobotPresenter; }
        private set { _sellRobotPresenter = value; }
    }

    public UIButton startSellRobotButton;
    
    #region private var
    
    /// <summary>
    /// Outside code can only add or remove its own handlers, so the empty starting handler stays
    /// and the event is never null.
    /// </summary>
    public event Action startSellRobot = delegate { }; //this is done to avoid if (event != null)
 
    #endregion
    
    #region Svelto.Signal Listen
    
    public void Listen(object token)
    {   
        if (token is ButtonType)
        {
            var buttonType = (ButtonType)token;
            // Only Confirm is acted on; other button types and non-ButtonType tokens are ignored.
            switch (buttonType)
            {
                case ButtonType.Confirm:
                    HandleOnConfirm();
                    break;
            }
        }
    }

    #endregion

    void IDependencyAware.OnDependenciesInjected()
    {
        sellRobotPresenter.SetRobotListener(this);
    }

    private void OnDestroy()
    {
        sellRobotPresenter.ClearRobotListener(this);
    }

    public void EnableSellRobotButton()
    {
        startSellRobotButton.isEnabled = true;
    }

    public void DisableSellRobotButton()
    {
        startSellRobotButton.isEnabled = false;
    }

    private void HandleOnConfirm()
    {
        startSellRobot();
    }
}
