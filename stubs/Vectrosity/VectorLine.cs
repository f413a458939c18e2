// Stand-in for Vectrosity 4.x: VectorLine keeps its points and settings; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        static Canvas sCanvas3D;
        static Camera sCamera3D;

        public string name;
        public List<Vector3> points3 { get; set; }
        public Color color { get; set; }
        public Transform drawTransform { get; set; }
        public float lineWidth;
        public Texture texture;

        public VectorLine(string name, List<Vector3> points, Texture texture, float width)
        {
            this.name = name;
            points3 = points;
            this.texture = texture;
            lineWidth = width;
            color = Color.white;
        }

        /// <summary>The canvas 3D lines draw on: an object kept across loads, made on first use.</summary>
        public static Canvas canvas3D
        {
            get
            {
                if (sCanvas3D == null)
                {
                    GameObject go = new GameObject("VectorCanvas3D");
                    Object.DontDestroyOnLoad(go);
                    sCanvas3D = go.AddComponent<Canvas>();
                }
                return sCanvas3D;
            }
        }

        public static void SetCamera3D(Camera camera)
        {
            sCamera3D = camera;
        }

        /// <summary>
        /// Here Destroy only clears the caller's reference. In Vectrosity it also destroys the
        /// line's objects before setting the reference to null.
        /// </summary>
        public static void Destroy(ref VectorLine line)
        {
            line = null;
        }

        public void Draw3D()
        {
        }

        public void Draw3DAuto()
        {
        }
    }
}
