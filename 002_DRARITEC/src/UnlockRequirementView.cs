/*
 * Draws one unlock requirement as an icon, collected and required counts and a radial fill,
 * coloured as in progress or complete. Initialize sets everything in one call, and the active
 * state of the complete marker doubles as the completion flag GetCompleteState reads.
 */
using NGUI.AtlasGenerator;
using UnityEngine;

public class UnlockRequirementView : MonoBehaviour
{
    [SerializeField]
    private Color _progressColor;

    [SerializeField]
    private Color _completeColor;

    [SerializeField]
    private UILabel _slashLabel;

    [SerializeField]
    private UILabel _collectedQuantity;

    [SerializeField]
    private UILabel _requiredQuantity;

    [SerializeField]
    private UISprite _collectableIcon;

    [SerializeField]
    private UISprite _radialProgress;

    [SerializeField]
    private GameObject _completeMarker;

    public string ItemName { get; private set; }

    public void Initialize(string itemName, int collectedQuantity, int requiredQuantity,
                           string itemIconName, AtlasList atlasList)
    {
        ItemName = itemName;
        // Clamping keeps the display in range: e.g. 7 collected of 5 shows 5/5, and -1 shows 0.
        collectedQuantity = Mathf.Clamp(collectedQuantity, 0, requiredQuantity);
        _collectedQuantity.text = collectedQuantity.ToString();
        _requiredQuantity.text = requiredQuantity.ToString();
        var itemAtlas = atlasList.GetAtlasByTextureName(itemIconName);
        if (itemAtlas != null)
        {
            _collectableIcon.atlas = itemAtlas;
        }
        _collectableIcon.spriteName = itemIconName;
        // The fill is the clamped fraction; e.g. 3 of 5 gives 0.6.
        _radialProgress.fillAmount = (float) collectedQuantity / requiredQuantity;

        // After clamping this holds only when collected equals required.
        if (collectedQuantity >= requiredQuantity)
        {
            _completeMarker.SetActive(true);
            _radialProgress.color = _completeColor;
            _collectedQuantity.color = _completeColor;
            _requiredQuantity.color = _completeColor;
            _slashLabel.color = _completeColor;
        }
        else
        {
            _completeMarker.SetActive(false);
            _radialProgress.color = _progressColor;
            _collectedQuantity.color = _progressColor;
            _requiredQuantity.color = _progressColor;
            _slashLabel.color = _progressColor;
        }
    }

    public bool GetCompleteState()
    {
        return _completeMarker.activeSelf;
    }
}
