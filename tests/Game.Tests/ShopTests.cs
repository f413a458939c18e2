/*
 * Checks the shop against the store data a run keeps in its data folder. NewData and Child set up
 * profiles. Store and Save read and rewrite a named collection as a JObject keyed by object id.
 * Runs print the shop panel for Offers to split. OpenBlocks, alone or through With, opens the
 * Objects category's third tab before any extra steps, so offers are numbered from 1 in catalogue
 * order.
 */
using static HostRun;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>The shop: the catalogue loaded at start, browsing from the main menu, buying (J55–J57).</summary>
public class ShopTests
{
    const string Shop = "UI Root/ShopPanel(Clone)";
    /// <summary>
    /// "#3" selects the third category panel and tab.
    /// </summary>
    const string Blocks = Shop + "/ShopCategory[Objects]/ShopCategoryPanel(Clone)#3";
    const string Offer = Blocks + "/ScrollView/Grid/ShopOfferPanel(Clone)#";

    static readonly string[] OpenBlocks =
    {
        "click UI Root/Title/ProfilesButton", "wait 2", "click UI Root/MainMenu/ShopButton",
        "click " + Shop + "/ShopFront/ObjectsButton", "click " + Shop + "/ShopCategory[Objects]/ShopTab(Clone)#3", "show " + Blocks
    };

    /// <summary>The offers the nth show of the blocks tab printed, in catalogue order.</summary>
    static string[] Offers(string output, int nth = 1)
    {
        // Splitting on the panel name gives the text before the first offer plus one part per
        // offer, so four parts mean exactly three offers; the range drops the leading part.
        string[] parts = HostRun.After(output, "show " + Blocks, nth).Split("ShopOfferPanel(Clone)");
        Assert.Equal(4, parts.Length);
        return parts[1..];
    }

    static string[] With(params string[] more)
    {
        // OpenBlocks first, then the extra steps, in one array.
        string[] all = new string[OpenBlocks.Length + more.Length];
        OpenBlocks.CopyTo(all, 0);
        more.CopyTo(all, OpenBlocks.Length);
        return all;
    }

    [Fact]
    public void StartingOnlineLoadsTheCatalogueOffersAndInventory()
    {
        string data = HostRun.NewData();
        string online = HostRun.Run(data, "wait 0.1");
        Assert.Contains("QueryItems complete: found 3 items.", online);
        Assert.Contains("QueryShopOffers complete: found 3 shop items.", online);
        Assert.Contains("QueryInventory complete", online);
        // The loaded catalogue is stored under parse/Item.json in the data folder.
        Assert.Contains("FSBrownBrick", File.ReadAllText(Path.Combine(data, "parse", "Item.json")));
    }

    /// <summary>An item the game has no object definition for (a character) is loaded with the rest, and the inventory loads after it.</summary>
    [Fact]
    public void ACharacterItemInTheCatalogueDoesNotStopLoading()
    {
        string data = HostRun.NewData();
        HostRun.Run(data, "wait 0.1");
        JObject items = Store(data, "Item");
        // An item with only an id and itemId, and no object definition, raises the count from 3 to
        // 4 without stopping the inventory query.
        items["itemDoctor"] = new JObject { ["objectId"] = "itemDoctor", ["itemId"] = "Doctor" };
        Save(data, "Item", items);
        string output = HostRun.Run(data, "wait 0.1");
        Assert.Contains("QueryItems complete: found 4 items.", output);
        Assert.Contains("QueryInventory complete", output);
    }

    [Fact]
    public void StoreShowsTheCatalogueAndANonSubscriberBuysNothing()
    {
        string data = NewData();
        Child(data, "kid1", "Ann", coins: 120);
        // A child with 120 coins but no subscription taps the first offer, which the shop still
        // shows as a tappable 50-coin wood crate.
        string output = HostRun.Run(data, With("click " + Offer + "1", "show UI Root/PopupPrefab(Clone)"));
        string[] offers = Offers(output);
        Assert.Contains("label=\"50\"", offers[0]);
        Assert.Contains("[button]", offers[0]);
        Assert.Contains("Icon sprite=FSWoodCrate", offers[0]);
        Assert.Contains("You must be a subscriber to purchase items.", HostRun.After(output, "show UI Root/PopupPrefab(Clone)"));
        // The refusal leaves the coins at 120 and the inventory empty.
        Assert.Equal(120, (int)Store(data, "ChildProfile")["kid1"]["coins"]);
        Assert.False(Store(data, "InventoryItem").HasValues);
    }

    [Fact]
    public void APlayerWithNoChildBrowsesTheStoreAndIsToldToSubscribe()
    {
        // With no child, Skip(2) drops the profiles click and its wait, a plain wait takes their
        // place, and the shop opens from the main menu.
        string output = HostRun.Run(NewData(), new[] { "wait 1" }.Concat(OpenBlocks.Skip(2)).Concat(new[] { "click " + Offer + "1", "show UI Root/PopupPrefab(Clone)" }).ToArray());
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("[button]", Offers(output)[0]);
        Assert.Contains("You must be a subscriber to purchase items.", HostRun.After(output, "show UI Root/PopupPrefab(Clone)"));
    }

    /// <summary>A closed store no longer hears coin updates, so the next child's sync merges and saves its missions.</summary>
    [Fact]
    public void AfterTheStoreClosesAnotherChildsMissionsAreSynced()
    {
        string data = NewData();
        Child(data, "kid1", "Ann");
        Child(data, "kid2", "Ben");
        JObject children = Store(data, "ChildProfile");
        children["kid1"]["missionsCompleted"] = new JObject { ["Tutorial_1_1"] = 3 };
        Save(data, "ChildProfile", children);
        // The shop is opened and closed before switching profiles; afterwards Tutorial_1_1, set on
        // kid1, appears in the saved preferences.
        string output = HostRun.Run(data, "click UI Root/Title/ProfilesButton", "wait 2", "click UI Root/MainMenu/ShopButton", "click " + Shop + "/TopPanel/CloseButton",
            "click UI Root/ChildProfilePanel/SwitchProfileButton", "click UI Root/ChooseChildPrefab(Clone)/Panel/Child0", "wait 1");
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("\\\"Tutorial_1_1\\\":3", File.ReadAllText(Path.Combine(data, "playerprefs.json")));
    }

    /// <summary>A purchase that cannot reach the server says why and gives the offer back.</summary>
    [Fact]
    public void APurchaseWithNoNetworkFailsAndTheOfferComesBack()
    {
        string data = NewData();
        Child(data, "kid1", "Ann", subscriber: true, coins: 120);
        // "offline" precedes the tap, so the purchase fails; the second blocks snapshot shows the
        // first offer tappable again, with the coins unchanged at 120.
        string output = HostRun.Run(data, With("offline", "click " + Offer + "1", "wait 0.2", "show UI Root/PopupPrefab(Clone)", "show " + Blocks));
        Assert.Contains("Purchase Error", HostRun.After(output, "show UI Root/PopupPrefab(Clone)"));
        Assert.Contains("[button]", Offers(output, 2)[0]);
        Assert.Equal(120, (int)Store(data, "ChildProfile")["kid1"]["coins"]);
    }

    [Fact]
    public void SubscriberSeesEachOfferStateAndBuysWithCoins()
    {
        string data = NewData();
        Child(data, "kid1", "Ann", subscriber: true);
        // A subscriber without coins or missions sees all three offers in their locked or
        // too-expensive states.
        string[] poor = Offers(HostRun.Run(data, OpenBlocks));
        Assert.Contains("Coin", poor[0]);                       // TooExpensive: the price, not tappable
        Assert.Contains("[button off]", poor[0]);
        Assert.Contains("Star", poor[1]);                       // LockedByStars: 3 stars needed
        Assert.Contains("label=\"3\"", poor[1]);
        Assert.Contains("Trophy", poor[2]);                     // LockedByTrophies: 1 chapter needed
        Assert.Contains("label=\"1\"", poor[2]);

        // 120 coins and one mission at 3 stars make the first offer affordable and unlock the
        // star-locked one at its sale price of 100.
        JObject children = Store(data, "ChildProfile");
        children["kid1"]["coins"] = 120;
        children["kid1"]["missionsCompleted"] = new JObject { ["Tutorial_1_1"] = 3 };
        Save(data, "ChildProfile", children);
        string output = HostRun.Run(data, With(
            "click " + Offer + "1", "wait 0.2", "show " + Blocks,
            "click " + Offer + "2", "wait 0.2", "show UI Root/PopupPrefab(Clone)",
            "click " + Shop + "/TopPanel/CloseButton", "click UI Root/MainMenu/ShopButton", "click " + Shop + "/ShopFront/ObjectsButton",
            "click " + Shop + "/ShopCategory[Objects]/ShopTab(Clone)#3", "show " + Blocks));
        // Snapshot 1 is the one OpenBlocks takes before buying, 2 follows the first purchase, and
        // 3 the reopened shop.
        string[] rich = Offers(output);
        Assert.Contains("[button]", rich[0]);                   // Available
        Assert.Contains("[button]", rich[1]);                   // Available at the sale price
        Assert.Contains("label=\"100\"", rich[1]);
        Assert.Contains("Sale", rich[1]);
        Assert.DoesNotContain("Coin", Offers(output, 2)[0]);    // just bought
        // The client still counts 120 coins; the server, which took 50, refuses the next 100.
        string refusal = HostRun.After(output, "show UI Root/PopupPrefab(Clone)");
        Assert.Contains("Purchase Error", refusal);
        Assert.Contains("You do not have enough coins for this item.", refusal);
        string reopened = Offers(output, 3)[0];
        Assert.Contains("[button off]", reopened);              // Owned
        Assert.DoesNotContain("label=", reopened);

        // The server's 120 less 50 for the crate leaves 70, and the only inventory item links kid1
        // to itemWoodCrate.
        Assert.Equal(70, (int)Store(data, "ChildProfile")["kid1"]["coins"]);
        JProperty bought = (JProperty)Assert.Single(Store(data, "InventoryItem").Properties());
        Assert.Equal("kid1", (string)bought.Value["owner"]["objectId"]);
        Assert.Equal("itemWoodCrate", (string)bought.Value["item"]["objectId"]);
    }
}
