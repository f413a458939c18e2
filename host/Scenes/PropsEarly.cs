// The scriptable props that commands spawn, throw, eat, pick up, bomb or open (Props/<PropType>,
// CSPropConsts and CSScriptableTypeUtility), the key of the Unlock command, and the shout bubble.
using UnityEngine;

public static partial class Scenes
{
    [Prefab("Props/Apple")] static GameObject PropApple() { return Prop(CSPropType.Apple); }
    [Prefab("Props/HotDog")] static GameObject PropHotDog() { return Prop(CSPropType.HotDog); }
    [Prefab("Props/CheeseBurger")] static GameObject PropCheeseBurger() { return Prop(CSPropType.CheeseBurger); }
    [Prefab("Props/Popsicle")] static GameObject PropPopsicle() { return Prop(CSPropType.Popsicle); }
    [Prefab("Props/TrashCan")] static GameObject PropTrashCan() { return Prop(CSPropType.TrashCan); }
    [Prefab("Props/MetalCrate")] static GameObject PropMetalCrate() { return Prop(CSPropType.MetalCrate); }

    /// <summary>A barrel that spins as it rolls and is gone after 20 s.</summary>
    [Prefab("Props/Barrel")]
    static GameObject PropBarrel()
    {
        GameObject go = Prop(CSPropType.Barrel);
        go.AddComponent<CSBarrel>();
        return go;
    }

    /// <summary>A balloon: it floats on the wind, carries the Foo that touches it (a trigger around it) and pops when tapped.</summary>
    [Prefab("Props/Balloon")]
    static GameObject PropBalloon()
    {
        GameObject go = Prop(CSPropType.Balloon);
        go.GetComponent<Rigidbody>().useGravity = false;
        BoxCollider reach = go.AddComponent<BoxCollider>();
        reach.center = new Vector3(0f, 0.25f, 0f);
        reach.size = Vector3.one * 0.8f;
        reach.isTrigger = true;
        go.AddComponent<CSBalloon>();
        return go;
    }

    /// <summary>A tire, whose AudioSource bounces when it lands hard.</summary>
    [Prefab("Props/Tire")]
    static GameObject PropTire()
    {
        GameObject go = Prop(CSPropType.Tire);
        go.AddComponent<AudioSource>();
        go.AddComponent<CSTire>();
        return go;
    }
    [Prefab("Props/BeachBall")] static GameObject PropBeachBall() { return Prop(CSPropType.BeachBall); }
    [Prefab("Props/Stone")] static GameObject PropStone() { return Prop(CSPropType.Stone); }

    [Prefab("Props/Banana")]
    static GameObject PropBanana()
    {
        GameObject go = Prop(CSPropType.Banana);
        go.AddComponent<CSBanana>();
        return go;
    }

    /// <summary>The crate that BuildCrate raises under a Foo: a fixed block that a bomb breaks.</summary>
    [Prefab("Props/WoodCrate")]
    static GameObject PropWoodCrate()
    {
        GameObject go = Prop(CSPropType.WoodCrate, 1f);
        go.GetComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<CSWoodCrate>();
        return go;
    }

    [Prefab("Props/Bomb")]
    static GameObject PropBomb()
    {
        GameObject go = Prop(CSPropType.Bomb);
        go.AddComponent<CSBomb>();
        return go;
    }

    /// <summary>The chest that Unlock opens: its lid animation on the first child, and the coin it gives.</summary>
    [Prefab("Props/TreasureChest")]
    static GameObject PropTreasureChest()
    {
        GameObject go = Prop(CSPropType.TreasureChest, 1f);
        go.GetComponent<Rigidbody>().isKinematic = true;
        go.transform.GetChild(0).gameObject.AddComponent<Animation>();
        go.AddComponent<CSTreasureChest>().CoinPrefab = Resources.Load<GameObject>("Props/Breadcrumb");
        return go;
    }

    [Prefab("Props/Key")]
    static GameObject PropKey()
    {
        GameObject go = Build.Go("Key");
        Build.Go("Model", go);
        return go;
    }

    /// <summary>The speech bubble (a sprite with the shout's icon as its first child) that a shout shows under "UI Root".</summary>
    [Prefab("Prefabs/Shout")]
    static GameObject Shout()
    {
        GameObject go = UIGo("Shout", null);
        Sprite(go, "ShoutBubble", 120, 100);
        Sprite(UIGo("Icon", go), null, 60, 60);
        return go;
    }

    /// <summary>The Glitch's rig parts that an arrest shows and hides: the barrel, its joint and the star on the floor.</summary>
    static GameObject GlitchParts(GameObject glitch)
    {
        GameObject rig = Build.Go("Glitch", glitch);
        Build.Go("BarrelGeo", rig).SetActive(false);
        Build.Go("BarrelJoint", rig);
        Build.Go("FloorStar", Build.Go("GlitchChar_Hips", rig));
        return glitch;
    }

    /// <summary>
    /// A prop: a box of the given size standing on its origin with its model as the first child, a
    /// body that does not tip over, and the prop's model, view and controller.
    /// </summary>
    static GameObject Prop(CSPropType type, float size = 0.5f)
    {
        GameObject go = Build.Go(type.ToString());
        go.layer = LayerMask.NameToLayer("PropCollide");
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, size * 0.5f, 0f);
        box.size = Vector3.one * size;
        box.material = Frictionless;
        go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        Build.Go("Model", go);
        CSPropModel model = go.AddComponent<CSPropModel>();
        model.propType = type;
        CSPropView view = go.AddComponent<CSPropView>();
        view.model = model;
        go.AddComponent<CSPropController>().model = model;
        return go;
    }
}
