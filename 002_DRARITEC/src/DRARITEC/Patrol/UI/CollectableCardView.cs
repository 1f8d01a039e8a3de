/*
 * Fills a collectable card's border, star row and picture sprites from atlases found by sprite
 * name. Each of the three parts is set only when its atlas lookup returns non-null. Otherwise that
 * sprite keeps whatever it showed before.
 */
namespace DRARITEC.Patrol.UI
{
    using NGUI.AtlasGenerator;
    using UnityEngine;

    public class CollectableCardView : MonoBehaviour
    {
        private const string RegularCardBorder = "GUI_CardStandart";
        private const string RareFamiliarBorder = "GUI_CardRare";
        private const string RarePlantBorder = "GUI_CardPlant";
        private const string Star1 = "GUI_CardOneStars";
        private const string Star2 = "GUI_CardTwoStars";
        private const string Star3 = "GUI_CardThreeStars";

        [SerializeField]
        private UISprite _cardBorder;
        [SerializeField]
        private UISprite _cardTexture;
        [SerializeField]
        private UISprite _stars;

        public void SetTextures(AtlasList atlasList, bool isPlant, int stars, string collectableTextureName)
        {
            // The atlas is found by the regular border name and is then also used for the rare
            // plant and familiar borders.
            var borderAtlas = atlasList.GetAtlasByTextureName(RegularCardBorder);
            if (borderAtlas != null)
            {
                _cardBorder.atlas = borderAtlas;
                // Four stars marks a rare card, which gets a plant or familiar border and, because
                // of the range check below, no star row.
                if (stars == 4)
                {
                    _cardBorder.SetSprite(isPlant ? RarePlantBorder : RareFamiliarBorder);
                }
                else
                {
                    _cardBorder.SetSprite(RegularCardBorder);
                }
            }

            var starAtlas = atlasList.GetAtlasByTextureName(Star1);
            if (starAtlas != null)
            {
                _stars.atlas = starAtlas;
                // Any count outside 1 to 3 hides the star sprite; for example, stars = 4 hides it
                // while the border shows as rare.
                if (stars < 1 || stars > 3)
                {
                    _stars.gameObject.SetActive(false);
                }
                else
                {
                    _stars.gameObject.SetActive(true);
                    if (stars == 1)
                    {
                        _stars.SetSprite(Star1);
                    }
                    else if (stars == 2)
                    {
                        _stars.SetSprite(Star2);
                    }
                    else if (stars == 3)
                    {
                        _stars.SetSprite(Star3);
                    }
                }
            }

            // The picture's atlas is looked up by the picture's own sprite name.
            var textureAtlas = atlasList.GetAtlasByTextureName(collectableTextureName);
            if (textureAtlas != null)
            {
                _cardTexture.atlas = textureAtlas;
                _cardTexture.SetSprite(collectableTextureName);
            }
        }
    }
}
