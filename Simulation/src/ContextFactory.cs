/// <summary>
/// Makes the web services' event registry.
/// </summary>
internal interface ContextFactory : IFactory<DialogueContext>
{
}
