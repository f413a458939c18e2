// Stand-in for UnityEngine (Unity 5.x): Camera, with a simple perspective/orthographic projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        public RenderTexture targetTexture;

        // The enabled camera on an active object tagged MainCamera; else the first enabled camera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                // Unity returns null when no enabled camera is tagged MainCamera; falling back to
                // the first entry of allCameras happens only in this stub.
                Camera[] all = allCameras;
                return all.Length > 0 ? all[0] : null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.gameObject.activeInHierarchy)
                    {
                        list.Add(cam);
                    }
                }
                return list.ToArray();
            }
        }

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        /// <summary>
        /// Render does nothing here, unlike Unity, which draws the camera's view into its target
        /// texture or onto the screen.
        /// </summary>
        public void Render()
        {
        }

        // Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
        private Vector2 HalfExtents(float distance)
        {
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = p.z;
            Vector2 half = HalfExtents(Math.Abs(z) < 1E-06f ? 1E-06f : z);
            return new Vector3(p.x / half.x * 0.5f + 0.5f, p.y / half.y * 0.5f + 0.5f, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            Vector3 p = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * p;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic)
            {
                return new Ray(origin, transform.rotation * Vector3.forward);
            }
            return new Ray(origin, origin - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
