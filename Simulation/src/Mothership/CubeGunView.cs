/*
 * Shows the player's remaining cube count in an NGUI label, registering itself with the injected
 * presenter on Start so the presenter can push count updates through SetNumCubesLeft.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public class CubeGunView : MonoBehaviour
    {
        [Inject]
        internal CubeGunPresenter cubeGunPresenter { private get; set; }

        [Inject]
        internal CubeSelectionModel selectedCube { private get; set; }

        public UILabel cubeCountLabel;

        void Start()
        {
            cubeGunPresenter.SetGunView(this);
        }

        public void SetNumCubesLeft(uint cubes)
        {
            cubeCountLabel.text = cubes.ToString();
        }
    }
}
