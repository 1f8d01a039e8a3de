/*
 * Input source that raises zoom, drag, press and tap events carrying Vector2 positions, and has a
 * switch that turns input on or off.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.UI.InputPanel
{
    public interface IGameUIInput
    {
        event Action<float> OnZoom;
        event Action<Vector2, Vector2> OnDrag;
        event Action<Vector2> OnPressDown;
        event Action<Vector2> OnPressUp;
        event Action<Vector2> OnSingleTap;

        void SetInputEnabled(bool toTrue);
    }
}
