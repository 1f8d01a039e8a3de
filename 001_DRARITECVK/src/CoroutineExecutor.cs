/*
 * An empty MonoBehaviour that serves as the host for starting editor-stub coroutines.
 */
using UnityEngine;

namespace DRARITEC.VK
{
	public class CoroutineExecutor : MonoBehaviour
	{

	}
}
