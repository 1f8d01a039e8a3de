/*
 * Declares an empty component with no fields or behavior of its own.
 */
using UnityEngine;

namespace Rensatix.LightProbeHelper {
    public class LightProbeGroupBuilder : MonoBehaviour {
    }
}
