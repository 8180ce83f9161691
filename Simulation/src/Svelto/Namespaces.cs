/*
 * Namespaces of the framework that files import but take no type from.
 */
namespace Svelto.Common
{
}

namespace Svelto.ECS
{
}

namespace Svelto.Interface.FX
{
}

namespace Svelto.ObserversLegacy
{
}

namespace Svelto.ServiceLayer.Services
{
}

namespace Svelto.Tasks.ExtraLean
{
}

namespace Svelto.Tasks.Unity
{
}

namespace Svelto.Utilities
{
}
