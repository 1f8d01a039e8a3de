/*
 * MonoBehaviour holding one Inspector-editable text color, red by default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRARITEC.Unity.DebugUtils
{
	public class ErrorConsole : MonoBehaviour {
		[SerializeField]private Color _textColor = Color.red;
	}
}
