/*
 * Holds serialized references and sprite names for a card layout; it has no behaviour of its own.
 */
using UnityEngine;

namespace DRARITEC.Patrol.UI.FamiliarPedia
{
    public class CardView : MonoBehaviour
    {
        /// <summary>
        /// A public field, so Unity serializes it without an attribute.
        /// </summary>
        public string GroupName;

        [SerializeField]
        public GameObject EmptyCard;

        [SerializeField]
        public string StandartCardShirtSpriteName;

        [SerializeField]
        public string RareCardShirtSpriteName;

        [SerializeField]
        public string PlantCardShirtSpriteName;

        [SerializeField]
        public string[] StarsTextures;

        [SerializeField]
        public UISprite[] Cards;

        [SerializeField]
        public UISprite[] Pictures;

        [SerializeField]
        public UILabel NameValue;

        [SerializeField]
        public UISprite[] Stars;

        [SerializeField]
        public GameObject[] Tabs;

        [SerializeField]
        public UIButton ShowCardInfoButton;
    }
}
