internal sealed class PlaceholderBehaviour
{
}
