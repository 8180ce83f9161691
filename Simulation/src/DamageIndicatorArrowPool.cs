/*
 * Declares no members, so everything comes from ObjectPool<DamageIndicatorArrow>.
 */
using UnityEngine;
public class DamageIndicatorArrowPool : ObjectPool<DamageIndicatorArrow>
{
}
