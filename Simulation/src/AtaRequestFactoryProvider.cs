/*
 * Each time a DialogueContext is requested, builds a new GameStateInstance from the injected
 * dependency container.
 */
using Svelto.IoC;

sealed class AtaRequestFactoryProvider : IFactory<DialogueContext>, ContextFactory
{
	[Inject]
	internal AtaDependencyContainer Dependency { private get; set; }

	DialogueContext IFactory<DialogueContext>.Create()
	{
		return new GameStateInstance(Dependency);
	}
}
