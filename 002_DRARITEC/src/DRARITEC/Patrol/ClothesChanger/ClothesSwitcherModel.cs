/*
 * Tracks which outfit each character wears and which outfits are owned, using the save state's
 * collections. Initialize must run first: it takes those collections, gives each character type
 * lacking an entry its default outfit, and subscribes to purchase completion. Changes raise
 * OnClothesChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Purchases;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.ClothesChanger
{
    public class ClothesSwitcherModel : IInitializable
    {
        public event Action OnClothesChanged = () => { };

        [Dependency] public ISaveController SaveController { get; set; }
        [Dependency] public ClothesDB ClothesDb { get; set; }
        [Dependency] public IInAppPurchases InAppPurchases { get; set; }

        private Dictionary<CharacterType, string> _clothesDatas;
        private List<string> _purchasedClothes;
        private const string _freeClothes = "Prem_Alyonka_1";

        public void Initialize()
        {
            // These collection references are changed in place by every method below.
            _clothesDatas = SaveController.GameState.ClothesDatas;
            _purchasedClothes = SaveController.GameState.PurchasedClothes;

            var characters = Enum.GetValues(typeof(CharacterType)) as CharacterType[];

            foreach (var e in characters)
            {
                if (!_clothesDatas.ContainsKey(e))
                {
                    AddDefaultClothes(e);
                }
            }
            
            InAppPurchases.PurchaseProcessCompleted += OnAnyPurschase;
        }

        /// <summary>
        /// Unknown names are ignored; ownership is not checked and nothing is saved here.
        /// </summary>
        public void SetClothes(string clothesName)
        {
            var result = ClothesDb.ClothesDatas.FirstOrDefault(x => x.Name == clothesName);

            if (result != null)
            {
                _clothesDatas[result.Character] = result.Name;
                OnClothesChanged();
            }
        }

        /// <summary>
        /// Duplicates are rejected with an error log, so this path adds each name at most once.
        /// </summary>
        public void BuyClothes(string name)
        {
            if (!_purchasedClothes.Contains(name))
            {
                _purchasedClothes.Add(name);
                SaveController.SaveGame();
                OnClothesChanged();
            }
            else
            {
                Debug.LogError(name + " already purchased");
            }
        }

        public bool Purchased(string name)
        {
            return _purchasedClothes.Contains(name);
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the equipped outfits; GetAllPurchasedClothes
        /// returns the live list instead.
        /// </summary>
        public Dictionary<CharacterType, string> GetCurrentClothes()
        {
            return new Dictionary<CharacterType, string>(_clothesDatas);
        }

        public IList<string> GetAllPurchasedClothes()
        {
            return _purchasedClothes;
        }

        private void AddDefaultClothes(CharacterType characterType)
        {
            if (!_clothesDatas.ContainsKey(characterType))
            {
                // Takes the first default for the character and also marks it owned. If none
                // exists, the character stays without an entry until the next Initialize.
                var target = ClothesDb.ClothesDatas.FirstOrDefault(x => x.DefaultClothes && x.Character == characterType);

                if (target != null)
                {
                    _clothesDatas.Add(characterType, target.Name);
                    _purchasedClothes.Add(target.Name);
                    OnClothesChanged();
                    return;
                }

                Debug.LogError("Default clothes is not exists");
            }
        }

        private void OnAnyPurschase(PurchaseResult result, string str)
        {
            // Any successful purchase, whatever the product, grants this fixed outfit if it is not
            // yet owned.
            if (!GetAllPurchasedClothes().Any(x => x == _freeClothes) && result == PurchaseResult.Succeeded)
            {
                BuyClothes(_freeClothes);
            }
        }
    }
}
