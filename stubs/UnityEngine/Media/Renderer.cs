// Stand-in for UnityEngine (Unity 5.x): renderers and materials, which keep state only.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] mMaterials = new Material[0];
        private bool mInstanced;

        public bool enabled { get; set; } = true;

        public Material[] sharedMaterials
        {
            get { return (Material[])mMaterials.Clone(); }
            set
            {
                mMaterials = value != null ? (Material[])value.Clone() : new Material[0];
                mInstanced = false;
            }
        }

        // As in Unity, reading material(s) gives this renderer its own copies once.
        public Material material
        {
            get
            {
                if (mMaterials.Length == 0)
                {
                    mMaterials = new Material[] { new Material() };
                    mInstanced = true;
                }
                Instance();
                return mMaterials[0];
            }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get
            {
                Instance();
                return (Material[])mMaterials.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Bounds bounds
        {
            // Unity takes these bounds from the rendered mesh; here they are a box the size of the
            // transform's lossy scale, centred on its position, whatever is drawn.
            get { return new Bounds(transform.position, transform.lossyScale); }
        }

        private void SetFirst(Material value)
        {
            if (mMaterials.Length == 0)
            {
                mMaterials = new Material[1];
            }
            mMaterials[0] = value;
        }

        private void Instance()
        {
            if (mInstanced)
            {
                return;
            }
            mInstanced = true;
            for (int i = 0; i < mMaterials.Length; i++)
            {
                if (mMaterials[i] != null)
                {
                    Material copy = new Material(mMaterials[i]);
                    copy.name = mMaterials[i].name + " (Instance)";
                    mMaterials[i] = copy;
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        private Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();

        public Shader shader;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mColors = new Dictionary<string, Color>(source.mColors);
            mTextures = new Dictionary<string, Texture>(source.mTextures);
            mOffsets = new Dictionary<string, Vector2>(source.mOffsets);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public Color GetColor(string propertyName)
        {
            Color c;
            return mColors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color color)
        {
            mColors[propertyName] = color;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 v;
            return mOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            mOffsets[propertyName] = offset;
        }
    }
}
