/*
 * Serializable shop slot definitions edited in the inspector. A base slot holds its slot ID, shop
 * ID and minimal shop level, and two subclasses extend it: one with an item and stack quantity,
 * one with a decor and currency type. A separate class pairs a currency type with a texture name.
 * Each class exposes its serialized fields only through get-only properties.
 */
using System;
using DRARITEC.Patrol.Trade;
using Newtonsoft.Json;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
    [Serializable]
    public class BaseShopSlotDefinition : IShopSlotDefinition
	{
		public int SlotID
		{
			get { return _slotID; }
		}

	    public ShopID ShopID
	    {
	        get { return _shopID; }
	    }

        public int MinimalShopLevel
        {
            get { return _minimalShopLevel; }
        }

        /// <summary>
        /// These fields are protected so the subclasses inherit them, and Unity serializes them as
        /// part of each subclass.
        /// </summary>
        [SerializeField] protected int _slotID;
        [SerializeField] protected ShopID _shopID;
        [SerializeField] protected int _minimalShopLevel;
    }

    [Serializable]
    public class InfiniteShopSlotDefinition : BaseShopSlotDefinition
    {
        public string ItemID { get { return _itemID; } }
        public int StackQuantity { get { return _stackQuantity; } }

        [SerializeField] private string _itemID;
        [SerializeField] private int _stackQuantity;
    }

	[Serializable]
	public class DecorShopSlotDefinition : BaseShopSlotDefinition
	{
		public DecorType DecorType
		{
			get { return _decorType; }
		}

		public CurrencyType CurrencyType
		{
			get { return _currencyType; }
		}

		[SerializeField] private DecorType _decorType;
		[SerializeField] private CurrencyType _currencyType;
	}

    [Serializable]
    public class CurrencyTypeTextureDefinition
    {
        public CurrencyType CurrencyType { get { return _currencyType; } }
        public string TextureName { get { return _textureName; } }

#pragma warning disable 0649
        [SerializeField] private CurrencyType _currencyType;
        [SerializeField] private string _textureName;
#pragma warning restore 0649
    }
}
