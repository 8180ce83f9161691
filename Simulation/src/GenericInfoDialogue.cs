/*
 * Unity view of the info dialogue. Once its dependencies are injected it hands itself to the info
 * screen presenter; opening, closing and the button layout are left to
 * GenericInfoDialogueController, built when the view wakes.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class GenericInfoDialogue : MonoBehaviour, IDependencyAware
{
    public UILabel title;
    public UILabel bodyText;
    public UILabel okButtonText;
    public UILabel cancelButtonText;
    public GenericInfoDialogueButton okButton;
    public GenericInfoDialogueButton cancelButton;
    public UISprite okButtonHighlight;
    public GameObject graphicHolder;

    private GenericInfoDialogueController _controller;

    [Inject]
    internal InfoScreenPresenter presenter { private get; set; }

    public bool isOpen
    {
        get
        {
            return _controller != null && _controller.isOpen;
        }
    }

    void Awake()
    {
        _controller = new GenericInfoDialogueController(this);
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        presenter.SetInfoDialog(this);
    }

    public void Open(GenericErrorData errorData)
    {
        _controller.Open(errorData);
    }

    public void Close()
    {
        _controller.Close();
    }
}
