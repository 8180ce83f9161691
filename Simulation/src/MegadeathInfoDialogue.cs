/*
 * Unity view for the death info dialogue. Once its dependencies are injected it hands itself to
 * its controller, and it closes the dialogue through the controller when a ConfirmClose button
 * message arrives.
 */
using Svelto.SignalChain;
using UnityEngine;

public sealed class MegadeathInfoDialogue : MonoBehaviour, IDependencyAware, IChainListener
{
	public UILabel title;
	public UILabel bodyText;
	public UILabel okButtonText;
    public UISprite okButtonHighlight;
    public GameObject graphicHolder;
	
	private MegaDeathInfoDialogueController _megaDeathInfoDialogueController;

	void IDependencyAware.OnDependenciesInjected()
	{
		controller.SetView(this);
	}

	void IChainListener.Listen(object message)
	{
		if (message is ButtonType)
		{
            // The boxed enum is converted to int and cast back to ButtonType. Button types other
            // than ConfirmClose are ignored.
            ButtonType msg = (ButtonType)System.Convert.ToInt32(message);
			switch (msg)
			{
				case ButtonType.ConfirmClose:
				    controller.Close();
					break;
			}
		}
	}

    [Svelto.IoC.Inject]
    public MegaDeathInfoDialogueController controller
    {
        private get { return _megaDeathInfoDialogueController; }
        set { _megaDeathInfoDialogueController = value; }
    }
}
