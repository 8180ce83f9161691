/*
 * What an error dialogue shows: title, body, the button texts and what each button does. An empty
 * or null cancel text gives a dialogue with the OK button only.
 */
using System;

public sealed class GenericErrorData
{
    public string header;
    public string body;
    public string okButtonText;
    public string cancelButtonText;
    public Action onOkClicked;
    public Action onCancelClicked;

    public GenericErrorData()
    {
    }

    public GenericErrorData(string header, string body)
    {
        this.header = header;
        this.body = body;
    }

    public GenericErrorData(string header, string body, string okButtonText, Action onOkClicked)
        : this(header, body)
    {
        this.okButtonText = okButtonText;
        this.onOkClicked = onOkClicked;
    }

    public GenericErrorData(string header, string body, string okButtonText, string cancelButtonText, Action onOkClicked, Action onCancelClicked)
        : this(header, body, okButtonText, onOkClicked)
    {
        this.cancelButtonText = cancelButtonText;
        this.onCancelClicked = onCancelClicked;
    }
}
