/*
 * Maps scriptable kinds to Resources paths and compares kinds with wildcard support.
 * GetResourcePath looks up the static table. isAnyFoo and isAnyProp test membership in the foo and
 * prop enums by casting. isScriptableTypeEqual treats Any, AnyFoo and AnyProp on either side as
 * wildcards and otherwise needs exact equality.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Static-only helper with no per-instance state.
/// </summary>
public class CSScriptableTypeUtility {
    /// <summary>
    /// A kind missing from this table makes GetResourcePath warn and return an empty string.
    /// FSCoin is Coin, so the one Coin entry serves both names.
    /// </summary>
    private static Dictionary<CSScriptableType, string> ScriptableResources = new Dictionary<CSScriptableType, string> {
        // foo resources
        { CSScriptableType.Glitch, "Foos/FooGlitch" },
        { CSScriptableType.Construction, "Foos/FooConstruction" },
        { CSScriptableType.Police, "Foos/FooPolice" },
        { CSScriptableType.Chef, "Foos/FooChef" },
        { CSScriptableType.Snowman, "Foos/FooSnowman" },
        { CSScriptableType.Doctor, "Foos/FooDoctor" },
        { CSScriptableType.Ninja, "Foos/FooNinja" },
        { CSScriptableType.Astronaut, "Foos/FooAstronaut" },

        // props
        { CSScriptableType.TrashCan, "Props/TrashCan" },
        { CSScriptableType.Apple, "Props/Apple" },
        { CSScriptableType.HotDog, "Props/HotDog" },
        { CSScriptableType.CheeseBurger, "Props/CheeseBurger" },
        { CSScriptableType.Popsicle, "Props/Popsicle" },
        { CSScriptableType.Bomb, "Props/Bomb" },
        { CSScriptableType.Barrel, "Props/Barrel" },
        { CSScriptableType.Crate, "Props/Crate" },
        { CSScriptableType.WoodCrate, "Props/WoodCrate" },
        { CSScriptableType.MetalCrate, "Props/MetalCrate" },
        { CSScriptableType.Balloon, "Props/Balloon" },
        { CSScriptableType.Tire, "Props/Tire" },
        { CSScriptableType.Banana, "Props/Banana" },
        { CSScriptableType.TreasureChest, "Props/TreasureChest" },
        { CSScriptableType.BeachBall, "Props/BeachBall" },
        { CSScriptableType.Stone, "Props/Stone" },
        { CSScriptableType.Alien, "Props/Alien" },
        { CSScriptableType.AsteroidBelt, "Props/AsteroidBelt" },
        { CSScriptableType.SpaceCrate, "Props/SpaceCrate" },
        { CSScriptableType.Breadcrumb, "Props/Breadcrumb" },

        // fs props
        { CSScriptableType.Coin, "FSProps/FSCoin" },
        { CSScriptableType.FSCoinBox, "FSProps/FSCoinBox" },
        { CSScriptableType.FSStar, "FSProps/FSStar" },
        { CSScriptableType.FSMushroom, "FSProps/FSMushroom" },
        { CSScriptableType.FSPipe, "FSProps/FSPipe" },
        { CSScriptableType.FSBrick, "FSProps/FSBrick" },
        { CSScriptableType.FSBrownBrick, "FSProps/FSBrownBrick" },
        { CSScriptableType.FSMetalCrate, "FSProps/FSMetalCrate" },
        { CSScriptableType.FSWoodCrate, "FSProps/FSWoodCrate" },
        { CSScriptableType.FSLava, "FSProps/FSLava" },
        { CSScriptableType.FSSpikes, "FSProps/FSSpikes" },
        { CSScriptableType.FSBoulder, "FSProps/FSBoulder" },

    };

    /// <summary>
    /// Looks up with TryGetValue, so a missing kind logs a warning on each call and yields an empty
    /// string instead of throwing; callers must test for that empty value.
    /// </summary>
    public static string GetResourcePath(CSScriptableType type) {
        string resPath;
        if (ScriptableResources.TryGetValue(type, out resPath)) {
            return resPath;
        }
        else {
            Debug.LogWarning("Resource path not found for: " + type);
            return string.Empty;
        }
    }

    public static bool isAnyFoo(CSScriptableType scriptableType) {
        // The cast keeps the underlying integer, so this checks whether that number is a defined
        // CSFooType value; it is right only where foo members share numbers with their
        // CSScriptableType counterparts.
        return Enum.IsDefined(typeof(CSFooType), (CSFooType)scriptableType);
    }

    public static bool isAnyProp(CSScriptableType scriptableType) {
        // Same numeric test against CSPropType; a number defined in both enums counts for both.
        return Enum.IsDefined(typeof(CSPropType), (CSPropType)scriptableType);
    }

    // generalized CSScriptableType compare
    public static bool isScriptableTypeEqual(CSScriptableType type1, CSScriptableType type2) {
        // Any wins first, so (Any, AnyFoo) is true without further checks.
        if (type1 == CSScriptableType.Any || type2 == CSScriptableType.Any) {
            return true;
        }
        else if (type1 == CSScriptableType.AnyFoo) {
            // E.g. (AnyFoo, Ninja) becomes isAnyFoo(Ninja); AnyFoo is checked before AnyProp, so
            // (AnyFoo, AnyProp) tests AnyProp as a foo number.
            return isAnyFoo(type2);
        }
        else if (type2 == CSScriptableType.AnyFoo) {
            return isAnyFoo(type1);
        }
        else if (type1 == CSScriptableType.AnyProp) {
            return isAnyProp(type2);
        }
        else if (type2 == CSScriptableType.AnyProp) {
            return isAnyProp(type1);
        }
        else {
            // Two concrete kinds match only if identical, so Coin never matches FSCoinBox.
            return (type1 == type2);
        }
    }
}
