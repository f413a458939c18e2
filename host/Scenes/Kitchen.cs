// The kitchen chapter (Level5.1 … Level5.10, Chapter5Base): its mission rows, the kitchen's scene
// objects (fridge, pot, blender, pan, pig, radio, blackboard, queue start), the scene controller's
// inspector data (recipes, customers, orders, intro dialog), the order ticket and the dishes.
using System;
using System.Collections.Generic;
using UnityEngine;
using Food = CSRecipeType.FoodNames;
using Ingredient = CSKitchenIngredientType;

/// <summary>One kitchen level's inspector data on its Chapter5Base.</summary>
public class KitchenLevel
{
    public Type Level = typeof(Chapter5Base);
    public Food[] Orders;
    public Food[] Available;
    public Chapter5Base.FooCustomerTypes[] Customers = { Chapter5Base.FooCustomerTypes.FooPolice, Chapter5Base.FooCustomerTypes.FooConstruction, Chapter5Base.FooCustomerTypes.FooDoctor };
    /// <summary>Customers shout their orders and the chef hears them (5.4 and after).</summary>
    public bool Shout;
    /// <summary>The conditional on what the customer wants to eat (5.5 and after).</summary>
    public bool Conditional;
    /// <summary>The editor opens on the Hear row and scrolls to Tap, which starts the hearing tutorials (5.4, 5.5).</summary>
    public bool ScrollToTap;
    public bool Cutscene;
    public Ingredient[] Ingredients;
}

public static partial class Scenes
{
    /// <summary>The chapter's levels (the recipes are the chapter's, the same in every level).</summary>
    public static readonly Dictionary<string, KitchenLevel> KitchenLevels = new Dictionary<string, KitchenLevel>
    {
        // The cook-and-throw tutorial: three plates of spaghetti, one tap each (par 3). Until 5.4
        // one tap runs the whole round (par 1): cook, throw, cook, throw...
        ["Level5.1"] = new KitchenLevel { Level = typeof(Level5_1Scene), Orders = new[] { Food.Spaghetti, Food.Spaghetti, Food.Spaghetti },
            Available = new[] { Food.Spaghetti }, Cutscene = true, Ingredients = new[] { Ingredient.Spaghetti } },
        ["Level5.2"] = new KitchenLevel { Orders = new[] { Food.Smoothie, Food.Smoothie, Food.Smoothie },
            Available = new[] { Food.Smoothie }, Ingredients = new[] { Ingredient.Spaghetti, Ingredient.IceCream } },
        ["Level5.3"] = new KitchenLevel { Orders = new[] { Food.FriedEgg, Food.Smoothie, Food.FriedEgg },
            Available = new[] { Food.FriedEgg, Food.Smoothie }, Ingredients = new[] { Ingredient.Spaghetti, Ingredient.IceCream, Ingredient.Egg } },
        // The hearing tutorial: two ingredients in one pot, cooked when a customer shouts.
        ["Level5.4"] = new KitchenLevel { Level = typeof(Level5_4Scene), Orders = new[] { Food.SpaghettiWithSauce, Food.SpaghettiWithSauce, Food.SpaghettiWithSauce },
            Available = new[] { Food.SpaghettiWithSauce }, Shout = true, ScrollToTap = true, Ingredients = new[] { Ingredient.Spaghetti, Ingredient.Tomato } },
        // The conditional tutorial: sauce only for the customers who want it.
        ["Level5.5"] = new KitchenLevel { Level = typeof(Level5_5Scene), Orders = new[] { Food.Spaghetti, Food.SpaghettiWithSauce, Food.SpaghettiWithSauce },
            Available = new[] { Food.Spaghetti, Food.SpaghettiWithSauce }, Shout = true, Conditional = true, ScrollToTap = true,
            Ingredients = new[] { Ingredient.Spaghetti, Ingredient.Tomato } },
        ["Level5.6"] = new KitchenLevel { Orders = new[] { Food.FriedEgg, Food.EggInAHole, Food.FriedEgg },
            Available = new[] { Food.FriedEgg, Food.EggInAHole }, Shout = true, Conditional = true, Ingredients = new[] { Ingredient.Bread, Ingredient.Egg } },
        ["Level5.7"] = new KitchenLevel { Orders = new[] { Food.GrilledCheese, Food.EggInAHole, Food.GrilledCheese, Food.EggInAHole },
            Available = new[] { Food.GrilledCheese, Food.EggInAHole }, Shout = true, Conditional = true, Ingredients = new[] { Ingredient.Bread, Ingredient.Cheese, Ingredient.Egg } },
        ["Level5.8"] = new KitchenLevel { Orders = new[] { Food.RandomFood, Food.RandomFood, Food.RandomFood, Food.RandomFood },
            Available = new[] { Food.Spaghetti, Food.Smoothie, Food.FriedEgg }, Shout = true, Conditional = true,
            Ingredients = new[] { Ingredient.Spaghetti, Ingredient.IceCream, Ingredient.Egg } },
        ["Level5.9"] = new KitchenLevel { Orders = new[] { Food.RandomFood, Food.RandomFood, Food.RandomFood, Food.RandomFood, Food.RandomFood },
            Available = new[] { Food.SpaghettiWithSauce, Food.GrilledCheese, Food.Smoothie }, Shout = true, Conditional = true,
            Ingredients = new[] { Ingredient.Spaghetti, Ingredient.Tomato, Ingredient.Bread, Ingredient.Cheese, Ingredient.IceCream } },
        ["Level5.10"] = new KitchenLevel { Orders = new[] { Food.RandomFood, Food.RandomFood, Food.RandomFood, Food.RandomFood, Food.RandomFood },
            Available = new[] { Food.SpaghettiWithSauce, Food.EggInAHole, Food.Smoothie }, Shout = true, Conditional = true,
            Ingredients = new[] { Ingredient.Spaghetti, Ingredient.Tomato, Ingredient.Bread, Ingredient.Egg, Ingredient.IceCream } },
    };

    /// <summary>
    /// The Eat conditional's icons (CSParameterChoices.ConditionalEatChoices), written out: that
    /// class may not be touched before the facade has woken.
    /// </summary>
    static readonly Dictionary<Food, string> HearIcons = new Dictionary<Food, string>
    {
        [Food.Spaghetti] = "button_parameter_kitchen_hear_spaghetti",
        [Food.SpaghettiWithSauce] = "button_parameter_kitchen_hear_spaghetti2",
        [Food.Smoothie] = "button_parameter_kitchen_hear_smoothie",
        [Food.FriedEgg] = "button_parameter_kitchen_hear_egg",
        [Food.GrilledCheese] = "button_parameter_kitchen_hear_grilledcheese",
        [Food.EggInAHole] = "button_parameter_kitchen_hear_egg2",
    };

    /// <summary>The chapter's recipes: dish, ingredients (in any order), appliance.</summary>
    static List<CSRecipeType> KitchenRecipes()
    {
        return new List<CSRecipeType>
        {
            Recipe(Food.Spaghetti, CSKitchenApplianceType.CookingPot, Ingredient.Spaghetti),
            Recipe(Food.SpaghettiWithSauce, CSKitchenApplianceType.CookingPot, Ingredient.Spaghetti, Ingredient.Tomato),
            Recipe(Food.Smoothie, CSKitchenApplianceType.Blender, Ingredient.IceCream),
            Recipe(Food.FriedEgg, CSKitchenApplianceType.CookingPan, Ingredient.Egg),
            Recipe(Food.GrilledCheese, CSKitchenApplianceType.CookingPan, Ingredient.Bread, Ingredient.Cheese),
            Recipe(Food.EggInAHole, CSKitchenApplianceType.CookingPan, Ingredient.Bread, Ingredient.Egg),
        };
    }

    static CSRecipeType Recipe(Food food, CSKitchenApplianceType appliance, params Ingredient[] ingredients)
    {
        return new CSRecipeType
        {
            foodName = food,
            spriteName = CSRecipeType.foodImagesByFoodName[food],
            ingredients = new List<Ingredient>(ingredients),
            prefab = Resources.Load<GameObject>("Prefabs/Dishes/" + food),
            applianceRequired = appliance,
        };
    }

    [Scene("Level5.1", "Level5.2", "Level5.3", "Level5.4", "Level5.5", "Level5.6", "Level5.7", "Level5.8", "Level5.9", "Level5.10")]
    static void Kitchen()
    {
        string name = Application.loadedLevelName;
        Missions.Table[name] = KitchenRow(KitchenLevels[name]);
        // Made before the scene controller, so the blackboard has started when the kitchen sets its orders.
        KitchenRoom();
        Mission();
    }

    /// <summary>The mission row: the chef (the only scriptable), the whitelists, no star (the queue cleared wins).</summary>
    static MissionRow KitchenRow(KitchenLevel level)
    {
        MissionRow row = new MissionRow
        {
            Level = level.Level,
            Editor = typeof(KitchenMissionEditorController),
            Characters = { new Placed("Foos/FooChef", "FooChef", 0f) },
            Commands = { CSCommandType.Cook, CSCommandType.KitchenThrow },
            Parameters = new Dictionary<CSParameterType, string[]>
            {
                [CSParameterType.KitchenIngredient] = Array.ConvertAll(level.Ingredients, i => CSRecipeType.ingredientImageByIngredientName[i]),
            },
            Wire = scene => WireKitchen((Chapter5Base)scene, level),
        };
        if (level.Shout)
        {
            row.Events.Add(CSEventType.ShoutEvent);
        }
        if (level.ScrollToTap)
        {
            row.StartOnEvent = CSEventType.ShoutEvent;
            row.ScrollToEvent = CSEventType.Tap;
        }
        if (level.Conditional)
        {
            row.Conditional = true;
            row.ConditionalCategories.Add(CSConditionalCategoryType.ConditionalEat);
            row.Parameters[CSParameterType.ConditionalEat] = Array.ConvertAll(level.Available, f => HearIcons[f]);
        }
        return row;
    }

    /// <summary>
    /// The kitchen's scene objects: the fridge with the chef's spot and its door, the appliances
    /// (each with its animated model and where the dish goes; the pan with its ingredient models),
    /// the pig, the radio, the blackboard and where the queue starts. Customers stand in front
    /// (z 1.5), clear of the chef's walk.
    /// </summary>
    static void KitchenRoom()
    {
        CSFridgeView fridge = Build.Go("Fridge").AddComponent<CSFridgeView>();
        fridge.transform.position = new Vector3(-3f, 0f, 0f);
        fridge.fooPositioning = Build.Go("FooPositioning", fridge.gameObject);
        fridge.fooPositioning.transform.localPosition = new Vector3(0.5f, 0f, 0f);
        fridge.fridgeDoor = Build.Go("Door", fridge.gameObject);

        Appliance<CSKitchenApplianceView>("CookingPot", CSKitchenApplianceType.CookingPot, -1.5f);
        Appliance<CSKitchenApplianceView>("Blender", CSKitchenApplianceType.Blender, 0f);
        CSCookingPanView pan = Appliance<CSCookingPanView>("CookingPan", CSKitchenApplianceType.CookingPan, 1.5f);
        pan.breadMdl = Build.Go("Bread", pan.gameObject);
        pan.cheeseMdl = Build.Go("Cheese", pan.gameObject);
        pan.eggMdl = Build.Go("Egg", pan.gameObject);

        // The pig: a trigger to tap (it oinks), no body, so it walks through the queue to the food.
        GameObject pig = Build.Go("Pig");
        pig.transform.position = new Vector3(5f, 0f, -1.5f);
        pig.AddComponent<BoxCollider>().isTrigger = true;
        pig.AddComponent<CSPigView>();

        GameObject radio = Build.Go("Radio");
        radio.transform.position = new Vector3(-4.5f, 0f, -1.5f);
        BoxCollider radioBox = radio.AddComponent<BoxCollider>();
        radioBox.center = new Vector3(0f, 0.25f, 0f);
        radioBox.size = new Vector3(0.5f, 0.5f, 0.5f);
        radio.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        radio.AddComponent<CSKitchenRadioView>().levelAudioClips = new[] { Resources.Load<AudioClip>("Music/KitchenRadio1"), Resources.Load<AudioClip>("Music/KitchenRadio2") };

        CSKitchenBlackboardUI blackboard = Build.Go("Blackboard").AddComponent<CSKitchenBlackboardUI>();
        blackboard.transform.position = new Vector3(0f, 3f, 2f);
        blackboard.foods = new GameObject[3];
        for (int i = 0; i < blackboard.foods.Length; i++)
        {
            blackboard.foods[i] = Build.Sprite(blackboard.gameObject, "Food" + i).gameObject;
        }

        Build.Go("QueueStart").transform.position = new Vector3(3f, 0f, 1.5f);
    }

    static T Appliance<T>(string name, CSKitchenApplianceType type, float x) where T : CSKitchenApplianceView
    {
        GameObject go = Build.Go(name);
        go.transform.position = new Vector3(x, 0f, 0f);
        Build.Add<Animator>(go, "Model");
        T appliance = go.AddComponent<T>();
        appliance.applianceType = type;
        appliance.foodPlacement = Build.Go("FoodPlacement", go).transform;
        appliance.foodPlacement.localPosition = new Vector3(0f, 1f, 0f);
        return appliance;
    }

    /// <summary>The scene controller's kitchen data and links, its recipe model and opening cutscene, and the intro dialog.</summary>
    static void WireKitchen(Chapter5Base kitchen, KitchenLevel level)
    {
        kitchen.gameObject.AddComponent<CSKitchenRecipeModel>().recipes = KitchenRecipes();
        kitchen.gameObject.AddComponent<KitchenMissionOpeningCutscene>();
        kitchen.customerTypes = level.Customers;
        kitchen.shouldPlayCutscene = level.Cutscene;
        kitchen.useShout = level.Shout;
        kitchen.queueStartPosition = GameObject.Find("QueueStart").transform;
        kitchen.appliances = new CSKitchenApplianceView[]
        {
            GameObject.Find("CookingPot").GetComponent<CSKitchenApplianceView>(),
            GameObject.Find("Blender").GetComponent<CSKitchenApplianceView>(),
            GameObject.Find("CookingPan").GetComponent<CSKitchenApplianceView>(),
        };
        kitchen.availableFoodThisRound = new List<Food>(level.Available);
        kitchen.customerOrdersThisRound = new List<Food>(level.Orders);
        kitchen.blackboard = GameObject.Find("Blackboard").GetComponent<CSKitchenBlackboardUI>();
        kitchen.pigView = GameObject.Find("Pig").GetComponent<CSPigView>();
        kitchen.customerOrderPrefab = Resources.Load<GameObject>("Prefabs/CustomerOrderTicket");
        kitchen.garbageOrderPrefab = Resources.Load<GameObject>("Prefabs/Dishes/Garbage");
        kitchen.introDialog = IntroDialog(GameObject.Find("UI Root"), kitchen);
        // The kitchen floor is not slippery: the last push of a walk to the fridge or a pot dies out there.
        GameObject.Find("Ground").GetComponent<Collider>().material = KitchenFloor;
    }

    static readonly PhysicMaterial KitchenFloor = new PhysicMaterial("KitchenFloor") { dynamicFriction = 0.6f, staticFriction = 0.6f };

    /// <summary>
    /// The intro dialog: four customer silhouettes (the fourth stands for "and more"), three recipe
    /// icons (ingredients, arrow, dish), and the Play button that starts the level.
    /// </summary>
    static CSKitchenIntroDialogUI IntroDialog(GameObject ui, Chapter5Base kitchen)
    {
        GameObject go = Build.Go("KitchenIntroDialog", ui);
        CSKitchenIntroDialogUI dialog = go.AddComponent<CSKitchenIntroDialogUI>();
        dialog.customers = new CSKitchenCustomerSilhouette[4];
        for (int i = 0; i < dialog.customers.Length; i++)
        {
            CSKitchenCustomerSilhouette customer = Build.Go("Customer" + i, go).AddComponent<CSKitchenCustomerSilhouette>();
            customer.foodSprite = Build.Sprite(customer.gameObject, "Food");
            customer.silhouette = Build.Add<UITexture>(customer.gameObject, "Silhouette");
            customer.hidden = Build.Add<UITexture>(customer.gameObject, "Hidden");
            dialog.customers[i] = customer;
        }
        dialog.foodOrders = new CSKitchenDialogFoodIcon[3];
        for (int i = 0; i < dialog.foodOrders.Length; i++)
        {
            CSKitchenDialogFoodIcon icon = Build.Go("Recipe" + i, go).AddComponent<CSKitchenDialogFoodIcon>();
            icon.ingredientSprites = new[] { Build.Sprite(icon.gameObject, "Ingredient0"), Build.Sprite(icon.gameObject, "Ingredient1") };
            icon.arrowSprite = Build.Sprite(icon.gameObject, "Arrow", "kitchen_arrow");
            icon.foodSprite = Build.Sprite(icon.gameObject, "Food");
            dialog.foodOrders[i] = icon;
        }
        dialog.playButton = Build.Button(go, "PlayButton", kitchen, "OnLevelIntroPlayClicked", "Play").GetComponent<UISprite>();
        return dialog;
    }

    /// <summary>The order ticket over a customer: its anchored sprite and the dish it shows.</summary>
    [Prefab("Prefabs/CustomerOrderTicket")]
    static GameObject CustomerOrderTicket()
    {
        GameObject go = UIGo("CustomerOrderTicket", null);
        Sprite(go, "kitchen_order_ticket", 50, 70);
        go.AddComponent<CSKitchenCustomerOrderTicket>().foodSprite = Sprite(UIGo("Food", go), null, 40, 40);
        return go;
    }

    /// <summary>The tip a served customer leaves: a coin the chef collects.</summary>
    [Prefab("Breadcrumb")]
    static GameObject Tip()
    {
        GameObject go = Pickup("Breadcrumb");
        go.AddComponent<CSCoin>();
        return go;
    }

    // The dishes an appliance makes (CSRecipeType.prefab), and the garbage of a wrong mix.
    [Prefab("Prefabs/Dishes/Spaghetti")] static GameObject Spaghetti() { return Dish("Spaghetti"); }
    [Prefab("Prefabs/Dishes/SpaghettiWithSauce")] static GameObject SpaghettiWithSauce() { return Dish("SpaghettiWithSauce"); }
    [Prefab("Prefabs/Dishes/Smoothie")] static GameObject Smoothie() { return Dish("Smoothie"); }
    [Prefab("Prefabs/Dishes/FriedEgg")] static GameObject FriedEgg() { return Dish("FriedEgg"); }
    [Prefab("Prefabs/Dishes/GrilledCheese")] static GameObject GrilledCheese() { return Dish("GrilledCheese"); }
    [Prefab("Prefabs/Dishes/EggInAHole")] static GameObject EggInAHole() { return Dish("EggInAHole"); }
    [Prefab("Prefabs/Dishes/Garbage")] static GameObject Garbage() { return Dish("Garbage"); }

    static GameObject Dish(string name)
    {
        GameObject go = Build.Go(name);
        Build.Go("Model", go);
        return go;
    }
}
