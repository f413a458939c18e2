using System.Linq;
using Xunit;

/// <summary>The kitchen chapter (5.1 … 5.10): customers, orders, Cook and KitchenThrow, the hear program, dishes, stars.</summary>
public class KitchenTests
{
    const string Editor = "UI Root/CodeEditor/Scroll View/Grid/";
    const string Tap = Editor + "EventLink(Tap)/CommandSlot";
    const string Hear = Editor + "EventLink(ShoutEvent)/CommandSlot";
    const string Library = "\"UI Root/CodeLibrary/Scroll View/Grid/";
    const string Cook = "click " + Library + "Tile_Cook\"";
    const string Throw = "click " + Library + "Tile_KitchenThrow\"";
    const string Chef = "click Scene/FooChef";
    const string Card = "show UI Root/LevelCleared/PanelBG";
    const string Choice = "click \"UI Root/CodeEditor/ParameterSelector(Clone)/Grid/ParameterChoice(Clone)#";
    const string Panel = "show UI Root/TutorialPanel";
    /// <summary>The player scrolls the editor from the Tap row to the Hear row, as the finger shows.</summary>
    const string ToHear = "drag \"" + Hear + "\" \"" + Tap + "\"";

    /// <summary>From the map to the mission (5.1 through its comic), its intro dialog shown, then the commands.</summary>
    static string Play(string mission, params string[] commands)
    {
        string data = MapTests.Device("{\"MissionsCompleted\":{\"Chapter_" + mission.Replace('.', '_') + "\":0}}");
        string[] start = { "click \"" + MapTests.Grid + "Chapter5/Mission" + mission + "\"", "wait 1", "click UI Root/Comic/SkipButton", "wait 1",
            "show UI Root/KitchenIntroDialog", "show Scene", "click UI Root/KitchenIntroDialog/PlayButton", "wait 0.5" };
        return MapTests.OnMap(data, start.Concat(commands).ToArray());
    }

    static string Drag(string tile, string onto)
    {
        return "drag " + Library + tile + "\" \"" + onto + "\"";
    }

    [Fact]
    public void ACookAndThrowProgramServesEveryCustomerAndWinsThreeStars()
    {
        string output = Play("5.1", "wait 4", "show UI Root/TutorialPanel", Cook, "show UI Root/TutorialPanel", Throw, "show " + Tap,
            Chef, "wait 0.5", "show UI Root/TutorialPanel", "wait 8.5", "show UI Root", Chef, "wait 9", Chef, "wait 14", "show", Card, "prefs");
        string dialog = HostRun.After(output, "show UI Root/KitchenIntroDialog");
        Assert.Contains("Customer2\n    Food sprite=kitchen_food_spaghetti", dialog);
        Assert.DoesNotContain("Customer3", dialog);
        Assert.Contains("Ingredient0 sprite=button_parameters_kitchen_spaghetti", dialog);
        Assert.Equal(3, MapTests.Count(HostRun.After(output, "show Scene"), "FooDoctor_"));
        // The finger shows the cook tile, then the throw tile, then the chef; a tap ends it.
        Assert.Contains("TutorialFinger", HostRun.After(output, "show UI Root/TutorialPanel"));
        Assert.Contains("TutorialFinger", HostRun.After(output, "show UI Root/TutorialPanel", 2));
        Assert.DoesNotContain("TutorialFinger", HostRun.After(output, "show UI Root/TutorialPanel", 3));
        string row = HostRun.After(output, "show " + Tap);
        Assert.Contains("Icon sprite=button_command_cook\n      Param sprite=ParamButton\n        ParamIcon sprite=button_parameters_kitchen_spaghetti", row);
        Assert.True(row.IndexOf("button_command_cook") < row.IndexOf("button_command_throw"));
        // The first customer is served and takes the ticket along; the others wait with theirs.
        Assert.Equal(2, MapTests.Count(HostRun.After(output, "show UI Root"), "CustomerOrderTicket(Clone)"));
        string after = HostRun.After(output, "show");
        Assert.DoesNotContain("FooDoctor_", after);
        Assert.DoesNotContain("CustomerOrderTicket", after);
        Assert.DoesNotContain("FightFxPrefabSmall", after);
        Assert.Equal(3, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
        // Three tips, each a coin, then three stars and the next mission.
        string prefs = HostRun.After(output, "prefs");
        Assert.Contains("\"StarsCollected\":3,\"CoinsCollected\":3", prefs);
        Assert.Contains("\"Chapter_5_1\":3,\"Chapter_5_2\":0", prefs);
    }

    [Fact]
    public void AWrongDishGoesToThePigAndCostsAStar()
    {
        string output = Play("5.1", "wait 4", Cook, Cook, Throw, Chef, "wait 8", "show CookingPot", "wait 4", "show",
            "drag \"" + Tap + "/Grid/CommandParamTile(Clone)\" \"UI Root/HUD/PlayButton\"", "wait 0.5", Chef, "wait 9", Chef, "wait 14", Card, "prefs");
        // Two spaghetti in one pot match no recipe: garbage, thrown to the pig, and the customer leaves unfed.
        Assert.Contains("Garbage(Clone)", HostRun.After(output, "show CookingPot"));
        string after = HostRun.After(output, "show");
        Assert.Contains("FightFxPrefabSmall(Clone)", after);
        Assert.DoesNotContain("Garbage(Clone)", after);
        Assert.DoesNotContain("PickupCoinFxPrefab", after);
        Assert.Equal(2, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
        Assert.Contains("\"StarsCollected\":2,\"CoinsCollected\":2", HostRun.After(output, "prefs"));
    }

    [Fact]
    public void TheChefHearsEachOrderAndCooksWhatTheCustomerWants()
    {
        // Hear: cook an egg; if the customer wants an egg in a hole, cook bread too; throw.
        string output = Play("5.6", Drag("Tile_KitchenThrow", Hear), "drag \"UI Root/CodeLibrary/ConditionalBlockTile\" \"" + Hear + "\"",
            Drag("Tile_Cook", Hear), Drag("Tile_Cook", Hear + "/Grid/ConditionalBlock(Clone)"),
            "click \"" + Hear + "/Grid/CommandParamTile(Clone)/Param\"", "wait 0.5", Choice + "2\"", "wait 0.5",
            "click \"" + Hear + "/Grid/ConditionalBlock(Clone)/Param\"", "wait 0.5", Choice + "2\"", "wait 0.5", "show " + Hear,
            Chef, "wait 58", Card, "prefs");
        string row = HostRun.After(output, "show " + Hear);
        Assert.Contains("ParamIcon sprite=button_parameter_kitchen_hear_egg2\n      Category sprite=button_parameter_eat", row);
        Assert.Contains("ParamIcon sprite=button_parameters_kitchen_egg", row);
        Assert.Equal(3, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
        string prefs = HostRun.After(output, "prefs");
        Assert.Contains("\"CoinsCollected\":3", prefs);
        Assert.Contains("\"ConditionalAvailable\":true", prefs);
        Assert.Contains("\"Chapter_5_6\":3,\"Chapter_5_7\":0", prefs);
    }

    [Fact]
    public void APotMakesNothingFromPartOfARecipeItsDishFromAllAndGarbageFromTooMuch()
    {
        // Cook a tomato (part of spaghetti with sauce), then spaghetti (the whole recipe), then spaghetti again.
        string output = Play("5.4", "wait 0.5", Cook, "click \"" + Tap + "/Grid/CommandParamTile(Clone)/Param\"", "wait 0.5", Choice + "2\"", "wait 0.5",
            Chef, "wait 6", "show CookingPot", "click \"" + Tap + "/Grid/CommandParamTile(Clone)/Param\"", "wait 0.5", Choice + "1\"", "wait 0.5",
            Chef, "wait 6", "show CookingPot", Chef, "wait 6", "show CookingPot");
        Assert.DoesNotContain("(Clone)", HostRun.After(output, "show CookingPot"));
        Assert.Contains("SpaghettiWithSauce(Clone)", HostRun.After(output, "show CookingPot", 2));
        string third = HostRun.After(output, "show CookingPot", 3);
        Assert.Contains("Garbage(Clone)", third);
        Assert.DoesNotContain("SpaghettiWithSauce", third);
    }

    [Fact]
    public void NoRightOrderFailsTheLastMissionAndPlaysItAgain()
    {
        // Spaghetti for everyone: no order is right, so no star: the chef is confused and the level loads again.
        string output = Play("5.10", Drag("Tile_KitchenThrow", Hear), Drag("Tile_Cook", Hear), Chef, "wait 70", Card, "scene", "prefs");
        Assert.Contains("Customer3\n    Hidden", HostRun.After(output, "show UI Root/KitchenIntroDialog"));
        Assert.Equal(0, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
        Assert.Contains("[analytics] MissionReload", output);
        Assert.Equal("Level5.10", HostRun.After(output, "scene").Trim());
        Assert.Contains("\"MissionsCompleted\":{\"Chapter_5_10\":0}", HostRun.After(output, "prefs"));
    }

    [Fact]
    public void TheLastMissionLeadsBackToTheMap()
    {
        // Hear: if the customer wants an egg in a hole, cook egg and bread; if spaghetti with sauce, spaghetti and
        // tomato; throw. The two smoothie customers (the 2nd and 4th of this run's orders) get theirs from a Tap
        // program added while the game runs, which costs a star: two stars, and 5.10 has no next mission.
        string egg = Hear + "/Grid/ConditionalBlock(Clone)#1", sauce = Hear + "/Grid/ConditionalBlock(Clone)#2";
        string conditional = "drag \"UI Root/CodeLibrary/ConditionalBlockTile\" \"" + Hear + "\"";
        string[] Pick(string tile, int choice) => new[] { "click \"" + tile + "/Param\"", "wait 0.5", Choice + choice + "\"", "wait 0.5" };
        string[] hear = { conditional, Drag("Tile_Cook", egg), Drag("Tile_Cook", egg), conditional, Drag("Tile_Cook", sauce),
            Drag("Tile_Cook", sauce), Drag("Tile_KitchenThrow", Hear) };
        string[] tap = { Drag("Tile_Cook", Tap), Drag("Tile_KitchenThrow", Tap) };
        string output = Play("5.10", HostRun.Script(hear, Pick(egg, 3), Pick(egg + "/Grid/CommandParamTile(Clone)#1", 5),
            Pick(egg + "/Grid/CommandParamTile(Clone)#2", 3), Pick(sauce + "/Grid/CommandParamTile(Clone)#2", 2),
            new[] { Chef, "wait 28" }, tap, Pick(Tap + "/Grid/CommandParamTile(Clone)", 4), new[] { Chef, "wait 45", Chef, "wait 50", Card,
            "click UI Root/LevelCleared/PanelBG/AdvanceButton", "wait 1", "scene", "prefs" }));
        Assert.Equal(2, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
        Assert.Equal("LevelSelection", HostRun.After(output, "scene").Trim());
        Assert.Contains("\"MissionsCompleted\":{\"Chapter_5_10\":2}", HostRun.After(output, "prefs"));
    }

    [Fact]
    public void AnEggThrownWhileTheNextCustomerWaitsBackTakesItsOrderAlong()
    {
        // Tap: cook an egg, throw, again. The second egg flies while the next customer (egg in a hole) waits a
        // place back; that customer leaves unfed, and the third (fried egg) is judged on its own order.
        string[] egg = { "wait 0.5", Choice + "2\"", "wait 0.5" };
        string output = Play("5.6", new[] { Cook, Throw, Cook, Throw, "click \"" + Tap + "/Grid/CommandParamTile(Clone)#1/Param\"" }
            .Concat(egg).Concat(new[] { "click \"" + Tap + "/Grid/CommandParamTile(Clone)#2/Param\"" }).Concat(egg)
            .Concat(new[] { Chef, "wait 30", Chef, "wait 30", Card, "prefs" }).ToArray());
        Assert.Equal(1, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
        Assert.Contains("\"CoinsCollected\":2", HostRun.After(output, "prefs"));
    }

    [Fact]
    public void TheHearTutorialScrollsToHearThenShowsTwoCooksTheTomatoAndTheThrow()
    {
        // The editor opens on Hear and scrolls to Tap; the finger shows the scroll back to Hear. After
        // the two cooks the tutorial opens the last one's ingredients itself.
        string output = Play("5.4", "wait 0.5", Panel, ToHear, "wait 0.5", Cook, Cook, "wait 1", "show UI Root/CodeEditor/ParameterSelector(Clone)",
            Choice + "2\"", "wait 0.5", Throw, Chef, "wait 0.5", Panel, "show " + Hear, "wait 50", Card);
        Assert.Contains("TutorialFinger", HostRun.After(output, Panel));
        Assert.Contains("kitchen_tomato", HostRun.After(output, "show UI Root/CodeEditor/ParameterSelector(Clone)"));
        Assert.DoesNotContain("TutorialFinger", HostRun.After(output, Panel, 2));
        string row = HostRun.After(output, "show " + Hear);
        Assert.True(row.IndexOf("kitchen_spaghetti") < row.IndexOf("kitchen_tomato") && row.IndexOf("kitchen_tomato") < row.IndexOf("button_command_throw"));
        Assert.Equal(3, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
    }

    [Fact]
    public void TheConditionalTutorialPutsTheSauceUnderAnEatConditional()
    {
        // The tutorial adds a cook to Hear; the player follows the finger: the conditional, its dish
        // (picked from the choices the tutorial opens), a cook inside, its tomato, the throw.
        string output = Play("5.5", "wait 0.5", Panel, ToHear, "wait 0.5", "click \"UI Root/CodeLibrary/ConditionalBlockTile\"", "wait 1",
            Choice + "2\"", "wait 0.5", Drag("Tile_Cook", Hear + "/Grid/ConditionalBlock(Clone)"), "wait 1", Choice + "2\"", "wait 0.5",
            Throw, Chef, "wait 0.5", Panel, "show " + Hear, "wait 50", Card);
        Assert.Contains("TutorialFinger", HostRun.After(output, Panel));
        Assert.DoesNotContain("TutorialFinger", HostRun.After(output, Panel, 2));
        Assert.Contains("button_parameters_kitchen_spaghetti\n    ConditionalBlock(Clone) sprite=Tile\n      Icon\n      Param sprite=ParamButton\n"
            + "        ParamIcon sprite=button_parameter_kitchen_hear_spaghetti2\n      Category sprite=button_parameter_eat\n      Grid\n"
            + "        CommandParamTile(Clone) sprite=Tile\n          Icon sprite=button_command_cook\n          Param sprite=ParamButton\n"
            + "            ParamIcon sprite=button_parameters_kitchen_tomato\n    CommandTile(Clone) sprite=Tile\n      Icon sprite=button_command_throw",
            HostRun.After(output, "show " + Hear));
        Assert.Equal(3, MapTests.Count(HostRun.After(output, Card), "sprite=StarFull"));
    }
}
