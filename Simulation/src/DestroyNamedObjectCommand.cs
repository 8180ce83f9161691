/*
 * Finds a scene object named by a looked-up prefix joined with the injected value and destroys it
 * if found; Inject must run before Execute.
 */
using Svelto.Command;
using UnityEngine;

internal sealed class DestroyNamedObjectCommand : IInjectableCommand<object>
{
    private ValueSerializer _data;

    public ICommand Inject(object dependency)
    {
        _data = dependency as ValueSerializer;
        return this;
    }

    public void Execute()
    {
        GameObject target = GameObject.Find(ResourceStrings.Lookup(-700110056) + _data.Value);
        if (target != null)
        {
            Object.Destroy(target.gameObject);
        }
    }
}
