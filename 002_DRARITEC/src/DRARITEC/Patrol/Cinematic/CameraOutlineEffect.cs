/*
 * Adds a child camera that copies this camera and redraws only layer 10 with the
 * Custom/PlayerOutline replacement shader, which picks subshaders by the objects' PlayerOutline
 * shader tag. The child camera is removed when this component is destroyed.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Cinematic
{

    public class CameraOutlineEffect : MonoBehaviour
    {
        private Camera OutlineCamera;
        private Shader OutLineShader;
        void Awake()
        {
            GameObject tempObj = new GameObject();
            tempObj.transform.SetParent(transform);
            var actualCamera = GetComponent<Camera>();
            // Set before CopyFrom so that the outline camera gets the same near plane.
            actualCamera.nearClipPlane = 0.3f;
            OutlineCamera = tempObj.AddComponent<Camera>();
            OutlineCamera.CopyFrom(actualCamera);
            OutlineCamera.cullingMask = (1 << 10);
            OutlineCamera.clearFlags = CameraClearFlags.Color;
            OutlineCamera.depth = 0.0f;

            OutLineShader = Shader.Find("Custom/PlayerOutline");
            OutlineCamera.SetReplacementShader(OutLineShader, "PlayerOutline");


        }

        private void OnDestroy()
        {
            DestroyImmediate(OutlineCamera.gameObject);
        }
    } 
    }
