/*
 * Unity view of the error dialogue: its labels, its two buttons and the holder that shows or hides
 * the graphics. Opening, closing and the button layout are left to GenericErrorDialogueController,
 * built when the dialogue first opens.
 */
using UnityEngine;

public sealed class GenericErrorDialogue : MonoBehaviour
{
    public UILabel title;
    public UILabel bodyText;
    public UILabel okButtonText;
    public UILabel cancelButtonText;
    public GenericErrorDialogueButton okButton;
    public GenericErrorDialogueButton cancelButton;
    public UISprite okButtonHighlight;
    public GameObject graphicHolder;

    private GenericErrorDialogueController _controller;

    public bool isOpen
    {
        get
        {
            return _controller != null && _controller.isOpen;
        }
    }

    public void Open(GenericErrorData errorData)
    {
        if (_controller == null)
        {
            _controller = new GenericErrorDialogueController(this);
        }
        _controller.Open(errorData);
    }

    public void Close()
    {
        if (_controller != null)
        {
            _controller.Close();
        }
    }
}
