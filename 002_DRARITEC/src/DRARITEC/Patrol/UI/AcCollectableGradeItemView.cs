/*
 * One grade slot with two states: EnableItem hides the empty placeholder, makes the button
 * clickable and shows the given texture, while DisableItem blocks clicks and shows the
 * placeholder. A click raises CollectableGradeSelected with no argument, so the owner tells slots
 * apart by which handler it subscribed to each one. Initialize must run before EnableItem, which
 * reads the atlas list.
 */
namespace DRARITEC.Patrol.UI
{
    using NGUI.AtlasGenerator;
    using UnityEngine;
    using global::System;

    public class AcCollectableGradeItemView : MonoBehaviour
    {
        [SerializeField]
        private UIButton _selectItemButton;

        [SerializeField]
        private UISprite _itemTexture;

        [SerializeField]
        private UISprite _emptyTexture;

        private AtlasList _atlasList;

        public event Action CollectableGradeSelected = () => { };

        public void Initialize(AtlasList atlasList)
        {
            _atlasList = atlasList;
        }

        public void EnableItem(string textureName)
        {
            _selectItemButton.isEnabled = true;

            _emptyTexture.gameObject.SetActive(false);

            // The atlas is swapped only when a match is found; SetSprite is still called with the
            // name either way.
            var uiAtlas = _atlasList.GetAtlasByTextureName(textureName);

            if (uiAtlas != null)
            {
                _itemTexture.atlas = uiAtlas;
            }

            _itemTexture.SetSprite(textureName);
        }

        public void DisableItem()
        {
            _selectItemButton.isEnabled = false;

            // The item sprite is left as it was; only the placeholder is shown over it.
            _emptyTexture.gameObject.SetActive(true);
        }

        private void Start()
        {
            _selectItemButton.onClick.Add(new EventDelegate(() => CollectableGradeSelected()));
        }

        private void OnDestroy()
        {
            _selectItemButton.onClick.Clear();
        }
    }
}
