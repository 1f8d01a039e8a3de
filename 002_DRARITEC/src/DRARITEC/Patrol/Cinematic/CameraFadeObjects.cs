/*
 * Fades out scene objects that come close to the camera and fades them back in once they are
 * clear. Each LateUpdate tests the direct children of every fade root against the camera distance
 * and registers or refreshes them together with their renderer-bearing descendants. It then moves
 * each entry's fade time up or down depending on whether the entry was seen this frame, and drops
 * entries that have fully faded back. A MaterialSwitcher, when present, swaps in a fade material
 * for the length of a fade.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityDI;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Cinematic
{
    public class CameraFadeObjects : SceneObject
    {
        [SerializeField]
        private GameObject[] _fadeRoots;

        private List<FadeObject> _fadeObjects = new List<FadeObject>(128);

        [SerializeField]
        private float _fadeDistance = 1.5F;

        [SerializeField]
        private float _fadeTime = 1.0F;

        /// <summary>
        /// Order matters: refreshes must be stamped with this frame before UpdateFadeObjects
        /// compares frames, and removal runs last so the list is not changed while it is iterated.
        /// </summary>
        public void LateUpdate()
        {
            this.AddOverlappedObjectsToFade();
            this.UpdateFadeObjects();
            this.RemoveMarkedObjects();
        }

        private void AddOverlappedObjectsToFade()
        {
            if (_fadeRoots == null)
                return;

            Vector3 cameraPos = GetComponent<Camera>().transform.position;
            foreach (GameObject root in _fadeRoots)
            {
                for (int i = 0; i < root.transform.childCount; ++i)
                {
                    Transform child = root.transform.GetChild(i);
                    // Squared lengths are compared to avoid a square root; the default 1.5 gives a
                    // threshold of 2.25.
                    if ((child.position - cameraPos).sqrMagnitude < (_fadeDistance * _fadeDistance))
                    {
                        this.AddObjectToFade(child.gameObject);
                    }
                }
            }
        }

        private void UpdateFadeObjects()
        {
            foreach (FadeObject fadeObject in _fadeObjects)
            {
                int prevState = fadeObject.GetState(_fadeTime);

                // An entry stamped this frame is still near the camera and fades further out;
                // otherwise it fades back. Either way the time is clamped to the range 0 to
                // _fadeTime.
                if (fadeObject.frame == Time.frameCount)
                {
                    fadeObject.time += Time.deltaTime;
                }
                else
                {
                    fadeObject.time -= Time.deltaTime;
                }
                fadeObject.time = Mathf.Clamp(fadeObject.time, 0, _fadeTime);

                int curState = fadeObject.GetState(_fadeTime);

                // With _fadeTime 1 and 0.25 s frames, a new entry goes 0.25 (alpha 0.75), 0.5,
                // 0.75, then 1.0, where state 2 hides the renderer. Once it is no longer near, it
                // steps back down; at 0 it gets alpha 1 and EndFade, and is removed.
                if (prevState == 2 && curState != 2)
                    fadeObject.obj.GetComponent<Renderer>().enabled = true;

                if (prevState != 0 && curState == 0)
                {
                    fadeObject.SetAlpha(1);
                    if (fadeObject.obj.GetComponent<MaterialSwitcher>() != null)
                    {
                        fadeObject.obj.GetComponent<MaterialSwitcher>().EndFade();
                    }
                    fadeObject.markedForRemove = true;
                }

                if (prevState != 2 && curState == 2)
                {
                    fadeObject.obj.GetComponent<Renderer>().enabled = false;
                }

                if (curState == 1)
                {
                    float alpha = 1.0F - (fadeObject.time / _fadeTime);
                    fadeObject.SetAlpha(alpha);
                }
            }
        }

        private void AddObjectToFade(GameObject go)
        {
            Renderer goRenderer = go.GetComponent<Renderer>();
            if (goRenderer != null)
            {
                // The linear search keeps one entry per object; seeing the object again only
                // refreshes its frame.
                FadeObject fadeObject = _fadeObjects.FirstOrDefault(
                    f => f.obj == go);
                if (fadeObject != null)
                {
                    fadeObject.frame = Time.frameCount;
                }
                else
                {
                    this.AddRendererToList(goRenderer);
                }
            }

            // Children are visited whether or not this object has a renderer, so all descendants
            // of a near child fade together.
            for (int i = 0, count = go.transform.childCount; i < count; ++i)
            {
                AddObjectToFade(go.transform.GetChild(i).gameObject);
            }
        }

        private void AddRendererToList(Renderer gameObjRenderer)
        {
            FadeObject fadeObject = new FadeObject
            {
                obj = gameObjRenderer.gameObject,
                time = 0.0F,
                frame = Time.frameCount,
            };
            if (fadeObject.obj.GetComponent<MaterialSwitcher>() != null)
            {
                fadeObject.obj.GetComponent<MaterialSwitcher>().BeginFade();
            }
            _fadeObjects.Add(fadeObject);
        }

        private void RemoveMarkedObjects()
        {
            _fadeObjects.RemoveAll(
                f => f.markedForRemove);
        }

        private class FadeObject
        {
            public GameObject obj;
            public float time;
            public int frame;
            public bool markedForRemove;

            /// <summary>
            /// 0 means opaque (time at or below 1e-8), 2 means fully faded (time at least
            /// fadeTime), and 1 is anything in between.
            /// </summary>
            public int GetState(float fadeTime)
            {
                if (this.time <= 1e-8)
                    return 0;
                if (this.time >= fadeTime)
                    return 2;

                return 1;
            }

            public void SetAlpha(float alpha)
            {
                foreach (Material objectMaterial in this.obj.GetComponent<Renderer>().materials)
                {

                    objectMaterial.SetFloat("_alpha", alpha);
                }
            }

            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(obj.name);
                builder.AppendLine("Time: " + time);
                builder.AppendLine("Frame: " + frame);
                return builder.ToString();
            }
        }
    }
}
