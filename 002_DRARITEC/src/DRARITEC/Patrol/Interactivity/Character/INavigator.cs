/*
 * Declares one query that turns a character position and a 2D direction into a world point.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Character
{
    public interface INavigator
    {
        Vector3 GetPoint(Vector3 charPos, Vector2 dir);
    }
}
