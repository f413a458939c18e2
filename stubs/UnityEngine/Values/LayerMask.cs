// Stand-in for UnityEngine (Unity 5.x): LayerMask and the fixed table of the game's layer names.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the game's own from 8 up.
        private static readonly string[] sNames = new string[32];

        static LayerMask()
        {
            sNames[0] = "Default";
            sNames[1] = "TransparentFX";
            sNames[2] = "Ignore Raycast";
            sNames[4] = "Water";
            sNames[5] = "UI";
            sNames[8] = "Foo";
            sNames[9] = "GameRoot";
            sNames[10] = "NGUI";
            sNames[11] = "NGUIPopup";
            sNames[12] = "Prop";
            sNames[13] = "PropCollide";
        }

        private int mMask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.mMask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.mMask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < sNames.Length; i++)
            {
                if (sNames[i] != null && sNames[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
