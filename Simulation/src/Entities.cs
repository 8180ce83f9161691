/*
 * A namespace that files import but take no type from.
 */
namespace Entities
{
}
