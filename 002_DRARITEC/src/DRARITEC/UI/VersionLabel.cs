/*
 * Fills the attached label with the text of the Version text asset from Resources, or an empty
 * string when that asset cannot be loaded.
 */
using UnityEngine;

namespace DRARITEC.UI
{
    [RequireComponent(typeof (UILabel))]
    class VersionLabel : MonoBehaviour
    {
        public void Start()
        {
            var txtAsset = Resources.Load<TextAsset>("Version");

            string version = string.Empty;
            if (txtAsset != null)
            {
                 version = txtAsset.text;
            }
            GetComponent<UILabel>().text = version;
        }
    }
}
