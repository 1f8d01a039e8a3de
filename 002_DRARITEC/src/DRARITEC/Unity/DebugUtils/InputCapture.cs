/*
 * MonoBehaviour whose static AddHandler accepts a key and action, then does nothing.
 */
using System;
using UnityEngine;

namespace DRARITEC.Unity.DebugUtils {
    public class InputCapture : MonoBehaviour {
        public static void AddHandler(KeyCode k, Action a) {}
    }
}
