/*
 * Fills a state visual's labels and sprite from its TechTreeCubeButton each time the visual is
 * enabled. The tier prefix is captured once from the first instance's authored label text and
 * shared statically by all instances.
 */
namespace Mothership
{
    using UnityEngine;

    public class TechTreeItemState : MonoBehaviour
    {
        public UILabel nameLabel;
        public UISprite cubeSprite;
        public UILabel buttonLabel;
        public UILabel premiumCountdown;
        public UILabel techPointsTierView;
        private static string techPointsTierPrefix;
        public UILabel playerLevelRequired;
        private TechTreeCubeButton _techTreeItem;

        public TechTreeCubeButton techTreeItem
        {
            get
            {
                return _techTreeItem;
            }
            set
            {
                _techTreeItem = value;
            }
        }

        private void Awake()
        {
            // Capturing in Awake, before OnEnable rewrites the label, keeps the prefix from
            // including a tier value; later instances reuse it.
            if (this.techPointsTierView != null && techPointsTierPrefix == null)
            {
                techPointsTierPrefix = this.techPointsTierView.text;
            }
        }

        private void OnEnable()
        {
            // techTreeItem, cubeSprite and nameLabel must be set before enabling; the other labels
            // are optional for each state prefab.
            cubeSprite.spriteName = techTreeItem.cubeSpriteName;
            nameLabel.text = techTreeItem.cubeName;
            if (buttonLabel != null)
            {
                buttonLabel.text = techTreeItem.buttonLabelText;
            }

            if (techPointsTierView != null)
            {
                techPointsTierView.text = techPointsTierPrefix + techTreeItem.techPointsTier;
            }

            if (playerLevelRequired != null)
            {
                playerLevelRequired.text = techTreeItem.playerLevelRequired.ToString();
            }
        }
    };
}
