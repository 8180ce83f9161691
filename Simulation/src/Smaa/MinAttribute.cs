/*
 * An inspector attribute that stores a minimum float value for the field it marks.
 */
using UnityEngine;

namespace Smaa
{
    public sealed class MinAttribute : PropertyAttribute
    {
        public readonly float min;

        public MinAttribute(float _min)
        {
            min = _min;
        }
    }
}
