using static HostRun;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The studio: make, save, publish, play and remix levels (J58–J67, J70's studio keys).</summary>
public class StudioTests
{
    const string Menu = "UI Root/StudioMenu/";
    const string Drafts = Menu + "UserPanel/DraftScrollView/Table/";
    const string Card = "UI Root/FSLevelDetailPopup(Clone)/Panel/";
    const string Star = "Scene/FSStar(Clone)";
    static readonly string[] ToStudio = { "click UI Root/Title/ProfilesButton", "wait 2", "click UI Root/MainMenu/StudioButton", "wait 1" };
    static readonly string[] NewLevel = { "click " + Drafts + "FSDraftLevelNew(Clone)", "wait 2" };
    // Select the star, drag it over the player's head, give it a Walk on its Tap row.
    static readonly string[] MoveAndProgramStar = { "click " + Star, "wait 1", "drag " + Star + " 0 1",
        "drag \"UI Root/CodeLibrary/Scroll View/Grid/Tile_Walk\" \"UI Root/CodeEditor/Scroll View/Grid/EventLink(Tap)/CommandSlot\"" };
    static readonly string[] OpenDraft = { "click " + Drafts + "FSDraftLevelThumbnail(Clone)", "wait 1" };

    static string LevelData(string data, JToken level)
    {
        return File.ReadAllText(Path.Combine(data, "parse", "files", (string)level["dataFile"]["name"]));
    }

    /// <summary>The check: Ann makes, saves and publishes a level; Ben plays it, wins, remixes it.</summary>
    [Fact]
    public void AChildMakesSavesAndPublishesALevelThatAnotherPlaysAndRemixes()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann");
        string ann = HostRun.Run(data, Script(ToStudio, new[] { "show " + Menu }, NewLevel, new[] { "scene", "show Scene" }, MoveAndProgramStar,
            new[] { "show Scene", "click UI Root/HUD/HomeButton", "wait 2", "scene", "show " + Menu }, OpenDraft,
            new[] { "show " + Card, "click " + Card + "PublishButton", "click UI Root/PopupPrefab(Clone)/Panel/AcceptButton", "wait 1", "show " + Menu }));
        // J58, J59: the menu lists only the new-level tile; it makes a draft and opens it in the editor.
        Assert.DoesNotContain("FSDraftLevelThumbnail", HostRun.After(ann, "show " + Menu));
        Assert.Equal("Platformer", HostRun.After(ann, "scene").Trim());
        Assert.Contains("FSStar(Clone) at (3.0, 0.0)", HostRun.After(ann, "show Scene"));
        Assert.Contains("FSStar(Clone) at (0.0, 1.0)", HostRun.After(ann, "show Scene", 2));
        // J63: Home saves and goes back to the menu, which lists the draft; J60 its card; J64 published.
        Assert.Contains("HandleSave complete", ann);
        Assert.Contains("LevelName label=\"New Level\"", HostRun.After(ann, "show " + Menu, 2));
        Assert.Contains("StatsLabel label=\"Created By: Ann\"", HostRun.After(ann, "show " + Card));
        Assert.Contains("PublishedScrollView\n      Table\n        FSPublishedLevelThumbnail(Clone) [button]", HostRun.After(ann, "show " + Menu, 3));
        JToken level = ((JProperty)Store(data, "StudioLevel").First).Value;
        Assert.Equal(1, (int)level["publishStatus"]);
        Assert.NotNull(level["thumbnail"]);
        string saved = LevelData(data, level);
        Assert.Contains("\"CSWalkByModel, Assembly-CSharp\"", saved);
        Assert.Contains("\"scriptableType\": \"FSStar\"", saved);

        Child(data, "kid2", "Ben");
        const string Public = "UI Root/FSPublicLevelDetailPopup(Clone)/Panel/";
        string ben = HostRun.Run(data, Script(ToStudio, new[] { "click " + Menu + "EveryoneTab", "wait 1", "show " + Menu,
            "click " + Menu + "EveryonePanel/PublishedScrollView/Table/FSPublicLevelThumbnail(Clone)", "wait 1", "show " + Public,
            "click " + Public + "PlayButton", "wait 4", "show Scene", "key Space", "wait 3", "show UI Root",
            "click UI Root/FSGameFeedbackPopup(Clone)/Panel/RemixButton", "wait 2", "show Scene", "click UI Root/HUD/HomeButton", "wait 2",
            "click " + Menu + "UserTab", "wait 1", "show " + Menu }));
        // J58, J60, J67: Ben sees Ann's level under Everyone and plays it; the jump reaches the star.
        Assert.Contains("LevelName label=\"New Level\"", HostRun.After(ben, "show " + Menu));
        Assert.Contains("Created By: Ann", HostRun.After(ben, "show " + Public));
        Assert.Contains("FSStar(Clone) at (0.0, 1.0)", HostRun.After(ben, "show Scene"));
        string won = HostRun.After(ben, "show UI Root");
        Assert.Contains("FSGameFeedbackPopup(Clone)", won);
        // J66: the remix opens in the editor and is saved as Ben's draft.
        Assert.Contains("FSStar(Clone) at (0.0, 1.0)", HostRun.After(ben, "show Scene", 2));
        Assert.Contains("LevelName label=\"New Level Remix\"", HostRun.After(ben, "show " + Menu, 2));
        JToken remix = Store(data, "StudioLevel").Properties().Select(p => p.Value).Single(l => (string)l["creator"]["objectId"] == "kid2");
        Assert.Equal(0, (int)remix["publishStatus"]);
        Assert.Contains("CSWalkByModel", LevelData(data, remix));
    }

    /// <summary>J61: the drawer holds what the child bought (behind the subscription); place, grow, rotate, erase.</summary>
    [Fact]
    public void ADrawerItemIsPlacedOnTheGridThenScaledRotatedAndErased()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann", subscriber: true, coins: 100);
        const string Shop = "UI Root/ShopPanel(Clone)";
        const string Block = "UI Root/Inventory/Subcategories/FSInventorySubcategoryUI(Clone)#3/Grid";
        const string Crate = "Scene/FSWoodCrate(Clone)";
        string output = HostRun.Run(data, Script(new[] { "click UI Root/Title/ProfilesButton", "wait 2", "click UI Root/MainMenu/ShopButton",
            "click " + Shop + "/ShopFront/ObjectsButton", "click " + Shop + "/ShopCategory[Objects]/ShopTab(Clone)#3",
            "click " + Shop + "/ShopCategory[Objects]/ShopCategoryPanel(Clone)#3/ScrollView/Grid/ShopOfferPanel(Clone)#1", "wait 1",
            "click " + Shop + "/TopPanel/CloseButton", "click UI Root/MainMenu/StudioButton", "wait 1" }, NewLevel, new[] {
            "click UI Root/HUD/DrawButton", "show " + Block, "click " + Block + "/FSInventoryIcon(Clone)", "tap 2 0.5", "wait 1", "show Scene",
            "click " + Crate, "wait 1", "hold UI Root/SelectionHalo/ScaleButton 0.1", "click Scene/FooPolice(Clone)", "wait 1",
            "show UI Root/SelectionHalo", "click " + Crate, "wait 1", "click UI Root/SelectionHalo/EraseButton", "wait 1", "show Scene" }));
        Assert.Single(HostRun.After(output, "show " + Block).Split("FSInventoryIcon(Clone)").Skip(1));
        Assert.Contains("FSWoodCrate(Clone) at (2.0, 0.0)", HostRun.After(output, "show Scene"));
        Assert.Contains("EraseButton [button off]", HostRun.After(output, "show UI Root/SelectionHalo"));   // the player stays
        Assert.DoesNotContain("FSWoodCrate", HostRun.After(output, "show Scene", 2));
    }

    /// <summary>J65 delete; J70 in the editor: "=" saves one's own level, Space plays; the autosave.</summary>
    [Fact]
    public void EditorKeysSaveAndPlayOnlyTheOwnersLevelIsSavedAndADeletedLevelIsGone()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann");
        string ann = HostRun.Run(data, HostRun.Editor, Script(ToStudio, NewLevel, new[] { "key Equals", "wait 1" }, MoveAndProgramStar,
            new[] { "wait 61", "key Space", "wait 1", "show UI Root/HUD" }));
        Assert.Contains("HandleSave complete", HostRun.After(ann, "key Equals"));
        Assert.Contains("Auto save complete", HostRun.After(ann, "wait 61"));
        Assert.Contains("PauseButton", HostRun.After(ann, "show UI Root/HUD"));
        Assert.Contains("CSWalkByModel", LevelData(data, ((JProperty)Store(data, "StudioLevel").First).Value));

        Child(data, "kid2", "Ben");
        string ben = HostRun.Run(data, HostRun.Editor, Script(ToStudio, new[] { "click " + Menu + "EveryoneTab", "wait 1", "show " + Menu }));
        Assert.DoesNotContain("FSPublicLevelThumbnail", HostRun.After(ben, "show " + Menu));   // a draft is not public

        Child(data, "kid1", "Ann");
        string delete = HostRun.Run(data, Script(ToStudio, new[] { "click " + Menu + "UserTab", "wait 1" }, OpenDraft, new[] { "click " + Card + "PlayButton", "wait 3",
            "click UI Root/HUD/PauseButton", "wait 1", "click UI Root/HUD/HomeButton", "wait 2" }, OpenDraft,
            new[] { "click " + Card + "DeleteButton", "click UI Root/PopupPrefab(Clone)/Panel/AcceptButton", "wait 1", "show " + Menu }));
        Assert.Contains("No need to save anything", delete);
        Assert.DoesNotContain("FSDraftLevelThumbnail", HostRun.After(delete, "show " + Menu));
        Assert.False(Store(data, "StudioLevel").HasValues);
    }

    /// <summary>J63: a save that fails while offline leaves the level to save, so "=" once online uploads the edit.</summary>
    [Fact]
    public void ASaveThatFailsOfflineIsMadeOnceOnline()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann");
        string output = HostRun.Run(data, HostRun.Editor, Script(ToStudio, NewLevel, new[] { "offline" }, MoveAndProgramStar,
            new[] { "key Equals", "wait 1", "online", "key Equals", "wait 1" }));
        Assert.Contains("HandleSave failed", HostRun.After(output, "key Equals"));
        Assert.Contains("HandleSave complete", HostRun.After(output, "key Equals", 2));
        Assert.Contains("CSWalkByModel", LevelData(data, ((JProperty)Store(data, "StudioLevel").First).Value));
    }

    /// <summary>A player with no chosen child is a guest here: no stored levels, and the new-level tile opens the editor unsaved.</summary>
    [Fact]
    public void APlayerWithNoChildSeesTheNewLevelTileAndEditsUnsaved()
    {
        string data = HostRun.NewData();
        string output = HostRun.Run(data, Script(new[] { "click UI Root/MainMenu/StudioButton", "wait 1", "show " + Menu }, NewLevel, new[] { "scene" }));
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("FSDraftLevelNew(Clone) [button]", HostRun.After(output, "show " + Menu));
        Assert.Equal("Platformer", HostRun.After(output, "scene").Trim());
        Assert.False(Store(data, "StudioLevel").HasValues);
    }

    /// <summary>J62 lost: a child who owns SceneStart and Death gives the player a Death at the start; playing ends with no stars.</summary>
    [Fact]
    public void APlayerWhoDiesAtTheStartLosesTheLevel()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann", inventory: "{\"ownedEvents\":[\"SceneStart\"],\"ownedCommands\":[\"Death\"]}");
        string output = HostRun.Run(data, Script(ToStudio, NewLevel, new[] { "show UI Root", "click Scene/FooPolice(Clone)", "wait 1",
            "drag \"UI Root/CodeLibrary/Scroll View/Grid/Tile_Death\" \"UI Root/CodeEditor/Scroll View/Grid/EventLink(SceneStart)/CommandSlot\"",
            "click UI Root/HUD/PlayButton", "wait 4", "show UI Root" }));
        Assert.DoesNotContain("FSLevelCleared", HostRun.After(output, "show UI Root"));
        string lost = HostRun.After(output, "show UI Root", 2);
        Assert.Contains("FSLevelCleared\n    StarPanel\n    PanelBG", lost);
        Assert.Contains("PlayerHealthIcon(Clone) sprite=FSHeartEmpty", lost);
    }

    /// <summary>J62 won by walking: the right arrow held runs the player (5 a second) into the star.</summary>
    [Fact]
    public void TheRightArrowWalksThePlayerToTheStar()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann");
        string output = HostRun.Run(data, Script(ToStudio, NewLevel, new[] { "click UI Root/HUD/PlayButton", "wait 4",
            "key RightArrow 0.3", "show Scene", "key RightArrow 1", "wait 2", "show UI Root/FSLevelCleared" }));
        Assert.Contains("FooPolice(Clone) at (1.5, 0.0)", HostRun.After(output, "show Scene"));
        Assert.Contains("Star2 sprite=StarFull", HostRun.After(output, "show UI Root/FSLevelCleared"));
    }

    /// <summary>J62 on a phone: test-play shows the on-screen controls; a hold on the right button runs the player, on jump it jumps.</summary>
    [Fact]
    public void OnAPhoneTheOnScreenButtonsWalkAndJumpThePlayer()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann");
        string output = HostRun.Run(data, new Dictionary<string, string> { { "GAME_PLATFORM", "IPhonePlayer" } },
            Script(ToStudio, NewLevel, new[] { "click UI Root/HUD/PlayButton", "wait 4", "show UI Root",
            "hold UI Root/PlayerControls/MoveRightButton 0.3", "show Scene", "hold UI Root/PlayerControls/JumpButton 0.1", "show Scene" }));
        Assert.Contains("PlayerControls\n    MoveLeftButton [button]", HostRun.After(output, "show UI Root"));
        Assert.Contains("FooPolice(Clone) at (1.5, 0.0)", HostRun.After(output, "show Scene"));
        Assert.Contains("FooPolice(Clone) at (1.5, 0.9)", HostRun.After(output, "show Scene", 2));
    }

    /// <summary>J61: dragging the halo's rotate handle turns the selected star about its middle, and the save keeps the turn.</summary>
    [Fact]
    public void TheHaloRotateHandleTurnsTheSelectedStar()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann");
        string output = HostRun.Run(data, Script(ToStudio, NewLevel, new[] { "click " + Star, "wait 1",
            "drag UI Root/SelectionHalo/RotateButton 6 3", "wait 1", "show Scene", "click UI Root/HUD/HomeButton", "wait 2" }));
        Assert.Contains("FSStar(Clone) at (3.5, 0.4)", HostRun.After(output, "show Scene"));   // (3, 0) turned 80° about (3, 0.5)
        JToken star = JObject.Parse(LevelData(data, ((JProperty)Store(data, "StudioLevel").First).Value))["scriptables"]
            .Single(t => (string)t["scriptableType"] == "FSStar");
        Assert.Equal(80, System.Math.Round((double)star["posHprScale"][5]));
    }

    /// <summary>J63: "=" while playing a level another account owns only warns; nothing is saved.</summary>
    [Fact]
    public void SavingALevelAnotherAccountOwnsOnlyWarns()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann");
        HostRun.Run(data, Script(ToStudio, NewLevel));
        JObject levels = Store(data, "StudioLevel");
        JToken level = ((JProperty)levels.First).Value;
        level["parent"] = Pointer("_User", "someoneElse");
        level["publishStatus"] = 1;
        Save(data, "StudioLevel", levels);
        string output = HostRun.Run(data, HostRun.Editor, Script(ToStudio, new[] { "click " + Menu + "EveryoneTab", "wait 1",
            "click " + Menu + "EveryonePanel/PublishedScrollView/Table/FSPublicLevelThumbnail(Clone)", "wait 1",
            "click UI Root/FSPublicLevelDetailPopup(Clone)/Panel/PlayButton", "wait 4", "key Equals", "wait 1" }));
        Assert.Contains("[warning] Tried to save, but this is not your level", HostRun.After(output, "key Equals"));
        Assert.DoesNotContain("HandleSave", output);
    }

    /// <summary>J61, J63: a brown brick bought in the shop (it needs chapter 1's trophy) is placed from the drawer and is there again when the level is reopened.</summary>
    [Fact]
    public void ABoughtBrownBrickIsPlacedAndComesBackWithTheLevel()
    {
        string data = HostRun.NewData();
        Child(data, "kid1", "Ann", subscriber: true, coins: 100,
            inventory: "{\"MissionsCompleted\":{" + string.Join(",", Enumerable.Range(1, 8).Select(i => "\"Tutorial_1_" + i + "\":3")) + "}}");
        const string Shop = "UI Root/ShopPanel(Clone)";
        const string Block = "UI Root/Inventory/Subcategories/FSInventorySubcategoryUI(Clone)#3/Grid";
        string output = HostRun.Run(data, Script(new[] { "click UI Root/Title/ProfilesButton", "wait 2", "click UI Root/MainMenu/ShopButton",
            "click " + Shop + "/ShopFront/ObjectsButton", "click " + Shop + "/ShopCategory[Objects]/ShopTab(Clone)#3",
            "click " + Shop + "/ShopCategory[Objects]/ShopCategoryPanel(Clone)#3/ScrollView/Grid/ShopOfferPanel(Clone)#3", "wait 1",
            "click " + Shop + "/TopPanel/CloseButton", "click UI Root/MainMenu/StudioButton", "wait 1" }, NewLevel, new[] {
            "click UI Root/HUD/DrawButton", "click " + Block + "/FSInventoryIcon(Clone)", "tap 2 0.5", "wait 1", "show Scene",
            "click UI Root/HUD/HomeButton", "wait 2" }, OpenDraft, new[] { "click " + Card + "EditButton", "wait 3", "show Scene" }));
        Assert.Contains("Purchase: FSBrownBrick", output);
        Assert.Contains("FSBrownBrick(Clone) at (2.0, 0.0)", HostRun.After(output, "show Scene"));
        Assert.Contains("FSBrownBrick(Clone) at (2.0, 0.0)", HostRun.After(output, "show Scene", 2));
    }
}
