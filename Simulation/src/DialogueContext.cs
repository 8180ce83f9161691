/// <summary>
/// The web services' event registry the error dialogues listen through.
/// </summary>
internal interface DialogueContext : IListenerFactory
{
}
