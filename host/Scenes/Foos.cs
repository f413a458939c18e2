// The characters, loaded by path ("Foos/" + name, CSScriptableTypeUtility) or placed by the mission table.
using UnityEngine;

public static partial class Scenes
{
    [Prefab("Foos/FooGlitch")] static GameObject FooGlitch() { return GlitchParts(Foo(CSFooType.Glitch, "FooGlitch")); }
    [Prefab("Foos/FooConstruction")] static GameObject FooConstruction() { return Foo(CSFooType.Construction, "FooConstruction"); }
    [Prefab("Foos/FooPolice")] static GameObject FooPolice() { return Foo(CSFooType.Police, "FooPolice"); }
    [Prefab("Foos/FooChef")] static GameObject FooChef() { return Foo(CSFooType.Chef, "FooChef"); }
    [Prefab("Foos/FooSnowman")] static GameObject FooSnowman() { return Foo(CSFooType.Snowman, "FooSnowman"); }
    [Prefab("Foos/FooDoctor")] static GameObject FooDoctor() { return Foo(CSFooType.Doctor, "FooDoctor"); }
    [Prefab("Foos/FooNinja")] static GameObject FooNinja() { return Foo(CSFooType.Ninja, "FooNinja"); }
    [Prefab("Foos/FooAstronaut")] static GameObject FooAstronaut() { return Foo(CSFooType.Astronaut, "FooAstronaut"); }

    /// <summary>
    /// A Foo: on the Foo layer, a one-unit capsule standing on its origin (turning does not widen it), a frictionless body that
    /// does not tip over, the model (its kind), the view (with its shout bubble), the controller, the mood machine, and an
    /// Animator on a child as the rigged model carries it.
    /// </summary>
    public static GameObject Foo(CSFooType fooType, string name)
    {
        GameObject go = Build.Go(name);
        go.layer = LayerMask.NameToLayer("Foo");
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0f, 0.5f, 0f);
        body.radius = 0.5f;
        body.height = 1f;
        body.material = Frictionless;
        Rigidbody rigidbody = go.AddComponent<Rigidbody>();
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
        GameObject rig = Build.Go("Model", go);
        rig.AddComponent<Animator>();
        // The face: its last two materials are the eyes that blink.
        SkinnedMeshRenderer face = rig.AddComponent<SkinnedMeshRenderer>();
        face.materials = new[] { new Material(), new Material(), new Material() };
        CSFooModel model = go.AddComponent<CSFooModel>();
        model.fooType = fooType;
        CSFooView view = go.AddComponent<CSFooView>();
        view.model = model;
        view.ShoutPrefab = Resources.Load<GameObject>("Prefabs/Shout");
        Set(view, "mFaceRenderer", face);
        CSFooController controller = go.AddComponent<CSFooController>();
        controller.model = model;
        go.AddComponent<CSFooStateMachine>();
        return go;
    }
}
