// The level-cleared card ("UI Root/LevelCleared", CSLevelClearedUI) and its reward tiles.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The card: three star slots, three coins that fly to the coin target, the reward tile
    /// prefabs, and its buttons under "PanelBG" wired to the card's callbacks.
    /// </summary>
    [Prefab("Prefabs/LevelCleared")]
    static GameObject LevelCleared()
    {
        GameObject go = UIGo("LevelCleared", null);
        CSLevelClearedUI card = go.AddComponent<CSLevelClearedUI>();
        GameObject panel = UIGo("PanelBG", go);
        card.Stars = new GameObject[3];
        for (int i = 0; i < card.Stars.Length; i++)
        {
            card.Stars[i] = UIGo("Star" + i, panel);
            Sprite(card.Stars[i], "StarFull", 60, 60);
            card.Stars[i].SetActive(false);
        }
        card.Coins = new GameObject[3];
        for (int i = 0; i < card.Coins.Length; i++)
        {
            card.Coins[i] = UIGo("Coin" + i, panel);
            Sprite(card.Coins[i], "Coin", 40, 40);
            card.Coins[i].SetActive(false);
        }
        GameObject target = UIGo("CoinTarget", panel);
        target.transform.localPosition = new Vector3(300f, 200f, 0f);
        card.CoinTarget = target.transform;
        card.CommandTilePrefab = Resources.Load<GameObject>("Prefabs/RewardCommandTile");
        card.EventTilePrefab = Resources.Load<GameObject>("Prefabs/RewardEventTile");
        card.LoopTilePrefab = Resources.Load<GameObject>("Prefabs/LoopBlock");
        card.ConditionalTilePrefab = Resources.Load<GameObject>("Prefabs/ConditionalBlock");
        Build.Button(panel, "AdvanceButton", card, "AdvanceButtonCallback", "Next");
        Build.Button(panel, "RestartButton", card, "RestartButtonCallback", "Restart");
        return go;
    }

    /// <summary>A command tile that shows a rewarded command (its default model is retyped).</summary>
    [Prefab("Prefabs/RewardCommandTile")]
    static GameObject RewardCommandTile()
    {
        GameObject go = Tile("RewardCommandTile", null, false);
        go.AddComponent<CSWaitView>();
        return go;
    }

    /// <summary>An event tile that shows a rewarded event.</summary>
    [Prefab("Prefabs/RewardEventTile")]
    static GameObject RewardEventTile()
    {
        GameObject go = EventTile();
        go.AddComponent<CSTapEventView>();
        return go;
    }
}
