/*
 * Maps each prop type to its data, which holds the Resources path used to load the prop prefab. An
 * entry built with the type alone loads from Props/ plus the enum name, so Apple loads
 * Props/Apple. An entry given a path uses that path instead, so Coin loads FSProps/FSCoin.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CSPropConsts {
    /// <summary>
    /// Keys are unique; for a type missing here, an indexer lookup throws KeyNotFoundException,
    /// while TryGetValue returns false.
    /// </summary>
    public static readonly Dictionary<CSPropType, CSPropData> propData = new Dictionary<CSPropType, CSPropData> {
                {CSPropType.Apple, new CSPropData(CSPropType.Apple) },
                {CSPropType.CheeseBurger, new CSPropData(CSPropType.CheeseBurger) },
                {CSPropType.HotDog, new CSPropData(CSPropType.HotDog) },
                {CSPropType.Popsicle, new CSPropData(CSPropType.Popsicle) },
                {CSPropType.TrashCan, new CSPropData(CSPropType.TrashCan) },
                {CSPropType.Bomb, new CSPropData(CSPropType.Bomb) },
                {CSPropType.Barrel, new CSPropData(CSPropType.Barrel) },
                {CSPropType.WoodCrate, new CSPropData(CSPropType.WoodCrate) },
                {CSPropType.MetalCrate, new CSPropData(CSPropType.MetalCrate) },
                {CSPropType.Balloon, new CSPropData(CSPropType.Balloon) },
                {CSPropType.Tire, new CSPropData(CSPropType.Tire) },
                {CSPropType.Banana, new CSPropData(CSPropType.Banana) },
                {CSPropType.TreasureChest, new CSPropData(CSPropType.TreasureChest) },
                {CSPropType.BeachBall, new CSPropData(CSPropType.BeachBall) },
                {CSPropType.Stone, new CSPropData(CSPropType.Stone) },
                {CSPropType.Alien, new CSPropData(CSPropType.Alien) },
                {CSPropType.AsteroidBelt, new CSPropData(CSPropType.AsteroidBelt) },
                {CSPropType.SpaceCrate, new CSPropData(CSPropType.SpaceCrate) },

                {CSPropType.Coin, new CSPropData(CSPropType.Coin, "FSProps/FSCoin") },
                {CSPropType.FSCoinBox, new CSPropData(CSPropType.FSCoinBox, "FSProps/FSCoinBox") },
                {CSPropType.FSStar, new CSPropData(CSPropType.FSStar, "FSProps/FSStar") },
                {CSPropType.FSMushroom, new CSPropData(CSPropType.FSMushroom, "FSProps/FSMushroom") },
                {CSPropType.FSPipe, new CSPropData(CSPropType.FSPipe, "FSProps/FSPipe") },
                {CSPropType.FSBrick, new CSPropData(CSPropType.FSBrick, "FSProps/FSBrick") },
                {CSPropType.FSLava, new CSPropData(CSPropType.FSLava, "FSProps/FSLava") },
                {CSPropType.FSSpikes, new CSPropData(CSPropType.FSSpikes, "FSProps/FSSpikes") },
                {CSPropType.FSBoulder, new CSPropData(CSPropType.FSBoulder, "FSProps/FSBoulder") }

            };
}

/// <summary>
/// Pairs a prop type with a Resources path fixed at construction.
/// </summary>
public class CSPropData {
    /// <summary>
    /// propType is public and writable, but mPath is fixed at construction, so changing propType
    /// later does not change the loaded path.
    /// </summary>
    public CSPropType propType;
    private String mPath;

    public CSPropData(CSPropType propType, String path = "") {
        this.propType = propType;
        // Passing an empty string, or no path, selects the default; any other value, including
        // null, is kept as given.
        mPath = path == String.Empty ? "Props/" + this.propType.ToString() : path;
    }

    public UnityEngine.Object propPrefab {
        get {
            // Each read calls Resources.Load again, which returns null when no GameObject asset
            // exists at the path.
            return Resources.Load(mPath, typeof(GameObject));
        }
    }
}
