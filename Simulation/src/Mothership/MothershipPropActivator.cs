using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    /// <summary>
    /// The garage scene's props: the mothership, the garage bay with its name and bay labels, and
    /// the robot shop with its showroom and robot name. It hands itself to the garage, the robot
    /// shop and the mothership toggle at its start, and they switch the props on and off.
    /// </summary>
    internal sealed class MothershipPropActivator : MonoBehaviour
    {
        public GameObject mothershipProp;
        public GameObject garageProp;
        public GameObject roboshopProp;
        public GameObject showroomProp;
        public UILabel garageNameLabel;
        public UILabel garageBayLabel;
        public UILabel robotNameLabel;

        [Inject]
        internal GarageController Garage { private get; set; }

        [Inject]
        internal ControllerBase RobotShop { private get; set; }

        [Inject]
        internal MothershipToggle Toggle { private get; set; }

        void Start()
        {
            Garage.SetPropActivator(this);
            RobotShop.SetPropActivator(this);
            Toggle.SetMothershipActivator(this);
        }

        public void ActivateMothership()
        {
            mothershipProp.SetActive(true);
        }

        public void DeactivateMothership()
        {
            mothershipProp.SetActive(false);
        }

        public bool IsMothershipActive()
        {
            return mothershipProp.activeSelf;
        }

        public void ActivateGarage()
        {
            garageProp.SetActive(true);
        }

        public void DeactivateGarage()
        {
            garageProp.SetActive(false);
        }

        public void SetGarageNameAndBay(string garageName, uint bayIndex)
        {
            garageNameLabel.text = garageName;
            garageBayLabel.text = (bayIndex + 1).ToString();
        }

        public void ActivateRoboshop()
        {
            roboshopProp.SetActive(true);
        }

        public void DeactivateRoboshop()
        {
            roboshopProp.SetActive(false);
        }

        /// <summary>
        /// Puts the showroom in place of the garage bay for the robot picked in the shop.
        /// </summary>
        public void SwitchRobotShopProp()
        {
            garageProp.SetActive(false);
            showroomProp.SetActive(true);
        }

        public void SetRobotName(string robotName)
        {
            robotNameLabel.text = robotName;
        }
    }
}
