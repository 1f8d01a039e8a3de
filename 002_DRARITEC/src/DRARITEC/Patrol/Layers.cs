/*
 * Names the project's Unity layers as static Layer objects whose index and bit mask are looked up
 * on first use, not when the class is initialized. Each Layer stores only its name in the
 * constructor. LayerIndex and Mask both call Init, which resolves the name once and caches both
 * values for later reads.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol
{
    public static class Layers
    {
        public static Layer IgnoreRaycast = new Layer("Ignore Raycast");
        public static Layer Water = new Layer("Water");
        public static Layer Default = new Layer("Default");
        public static Layer Static = new Layer("Static");
        public static Layer ClickEvent = new Layer("ClickEvent");
        public static Layer Navigation = new Layer("Navigation");
        public static Layer Obstacle = new Layer("Obstacle");
        public static Layer UI = new Layer("UI");
        public static Layer UI3D = new Layer("3DUI");
        public static Layer CameraAdjustment = new Layer("CameraAdjustment");
        public static Layer CameraFade = new Layer("CameraFade");
        public static Layer Player = new Layer("Player");
        public static Layer Player_LP = new Layer("Player_LP");

        /// <summary>
        /// Reads through Mask, so the first call also resolves and caches ClickEvent's index.
        /// </summary>
        public static int ClickMask()
        {
            return ClickEvent.Mask;
        }

        public class Layer
        {
            private readonly string name;
            private int index;
            private int mask;
            private bool inited;

            public Layer(string name)
            {
                this.name = name;
                inited = false;

                if (index == -1)
                {
                    throw new Exception("No layer specified for " + name);
                }
            }

            private void Init()
            {
                if (!inited)
                {
                    // If the name is not defined in the project's layer settings, NameToLayer
                    // gives -1 and GetMask gives 0. Both are cached like real values, because
                    // inited is still set.
                    index = LayerMask.NameToLayer(name);
                    // For a layer at index 8 the mask is 1 << 8 = 256.
                    mask = LayerMask.GetMask(name);
                    inited = true;
                }
            }

            public string Name
            {
                get { return name; }
            }

            public int LayerIndex
            {
                get
                {
                    Init();
                    return index;
                }
            }

            public int Mask
            {
                get
                {
                    Init();
                    return mask;
                }
            }

            public override string ToString()
            {
                return name;
            }
        }
    }
}
