// Stand-in for X-WeaponTrail: a weapon's trail. It keeps the object holding the trail's mesh
// renderer, made when first asked for, beside the trail's object.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        private GameObject _meshObj;

        public GameObject MMeshObj
        {
            get
            {
                if (_meshObj == null)
                {
                    _meshObj = new GameObject(name + "_trail");
                    _meshObj.AddComponent<MeshRenderer>();
                    _meshObj.transform.SetParent(transform, false);
                }
                return _meshObj;
            }
        }
    }
}
