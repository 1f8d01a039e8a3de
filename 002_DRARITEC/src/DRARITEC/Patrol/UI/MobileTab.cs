/*
 * Phone panel tab that builds its content from an optional prefab in Awake and passes the back
 * action to the nearest MobileView above it.
 */
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class MobileTab : MonoBehaviour
    {
        [SerializeField] private GameObject TabPrefab;

        public void Awake()
        {
            if (TabPrefab != null)
            {
                var instance = Instantiate(TabPrefab);
                instance.transform.SetParent(transform);
                // Scale is reset because SetParent keeps the world scale by default.
                instance.transform.localScale = Vector3.one;
            }
        } 

        public void ClickBackPanel()
        {
            var mobileView = GetComponentInParent<MobileView>();
            if (mobileView != null)
            {
                mobileView.ClickBackPanel(gameObject);
            }
        }
    }
}
