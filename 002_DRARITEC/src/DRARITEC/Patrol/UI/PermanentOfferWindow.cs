/*
 * Holds two public button references, one leading to the bank and one going back, with no logic of
 * its own.
 */
using NGUI.AtlasGenerator;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class PermanentOfferWindow : MonoBehaviour
    {
        public ActionUIButton _toTheBankButton;
        public ActionUIButton _backButton;
    }
}
