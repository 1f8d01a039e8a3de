using UnityEngine;
using NGUI.AtlasGenerator;

namespace DRARITEC.Patrol.UI.Map
{
    public class CollectableUnlockObject : MonoBehaviour
    {
        [SerializeField] private UISprite _sprite;
        [SerializeField] private UISprite _backgroundColor;
        [SerializeField] private GameObject _checkMark;

        public void SetView(AtlasList atlasList, string spriteName, Color backgroundColor, bool done)
        {
            // The sprite name is set even when no atlas is found, so it is then looked up in
            // whatever atlas the sprite already has.
            var atlas = atlasList.GetAtlasByTextureName(spriteName);
            if (atlas != null)
            {
                _sprite.atlas = atlas;
            }

            _sprite.spriteName = spriteName;
            _backgroundColor.color = backgroundColor;
            // The check mark is optional on this prefab, so a missing one is skipped.
            if (_checkMark != null)
            {
                _checkMark.SetActive(done);
            }
        }
    }
}
