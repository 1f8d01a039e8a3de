/*
 * Sets the look of one collectible card from its star count, its number of copies and its group
 * type. Everything is switched off first. Familiars then get one to three star icons to match the
 * count, and other group types get a plant icon. Four stars picks the rare border and any other
 * count the regular border, and more than two copies adds a stacked-cards background.
 */
using DRARITEC.Patrol.Data.Definition;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class CollectableView : MonoBehaviour
    {
        [SerializeField] private GameObject _regularCardBorder;
        [SerializeField] private GameObject _rareCardBorder;
        [SerializeField] private GameObject _manyCardsBackground;
            
        [SerializeField] private GameObject _star1;
        [SerializeField] private GameObject _star2;
        [SerializeField] private GameObject _star3;

        [SerializeField] private GameObject _plantIcon;
        
        public void Initialize(int stars, int quantity, CollectibleGroup.CollectibleGroupType collectableType)
        {
            _regularCardBorder.SetActive(false);
            _rareCardBorder.SetActive(false);
            _manyCardsBackground.SetActive(false);
            _star1.SetActive(false);
            _star2.SetActive(false);
            _star3.SetActive(false);
            _plantIcon.SetActive(false);
            
            // A familiar with four stars, or any count outside 1 to 3, shows no star icons, only a
            // border.
            if (collectableType == CollectibleGroup.CollectibleGroupType.Familiars) {
                if (stars == 1) {
                    _star1.SetActive(true);
                }

                if (stars == 2) {
                    _star1.SetActive(true);
                    _star2.SetActive(true);
                }

                if (stars == 3) {
                    _star1.SetActive(true);
                    _star2.SetActive(true);
                    _star3.SetActive(true);
                }
            }
            else {
                _plantIcon.SetActive(true);
            }

            if (stars == 4) {
                _rareCardBorder.SetActive(true);
            }
            else {
                _regularCardBorder.SetActive(true);
            }

            // Three or more copies turn on the stacked background, while one or two do not.
            if (quantity > 2) {
                _manyCardsBackground.SetActive(true);
            }
        }
    }
}
