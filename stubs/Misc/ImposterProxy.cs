// Stand-in for the imposter system's proxy component: nothing is drawn as an imposter.
using UnityEngine;

public class ImposterProxy : MonoBehaviour
{
}
