/*
 * Holds the scene references shared by product and subscription cards in the bank screen, plus a
 * store id set at runtime.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    [Serializable]
    public class BaseBankItem : MonoBehaviour
    {
        public GameObject EfficientPosition;

        public GameObject PopularPosition;

        public UISprite ProductIcon;

        public UISprite BackIcon;

        public UILabel GemCount;

        public UILabel Price;

        [NonSerialized]
        public string StoreId;
    }
}
