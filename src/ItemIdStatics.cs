/*
 * String ids; WOOD_CRATE, METAL_CRATE and FS_BROWN_BRICK are GetObjectDefinition arguments that
 * have entries.
 */
using UnityEngine;

public class ItemIdStatics {

    public static string FOO_DOCTOR = "FooDoctor";
    public static string FOO_NINJA = "FooNinja";
    public static string WOOD_CRATE = "WoodCrate";
    public static string METAL_CRATE = "MetalCrate";
    public static string FS_BROWN_BRICK = "FSBrownBrick";
}
