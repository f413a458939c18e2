/*
 * Holds effect prefabs and sound paths in one component and keeps its GameObject alive across
 * scene loads. The other scripts read fields with these same names through
 * CSFacade.Global.fxSpawner. They spawn the prefabs and pass the strings to
 * Resources.Load<AudioClip>.
 */
using UnityEngine;

public class CSFxLibrary : MonoBehaviour
{
	//Fx Objects
	public GameObject ArrestFxPrefab;
	public GameObject DeleteFxPrefab;
	public GameObject DeleteUIFxPrefab;
	/// <summary>
	/// PickupStarFxPrefab, PickupCoinFxPrefab and HeartFxPrefab are fetched through
	/// CFX_SpawnSystem.GetNextObject by the pickup scripts. CometFxPrefab is instantiated and
	/// destroyed once per comet.
	/// </summary>
	public GameObject PickupStarFxPrefab;
	public GameObject RewardStarFxPrefab;
	public GameObject PickupCoinFxPrefab;
	public GameObject FightFxPrefab;
	public GameObject FightFxPrefabSmall;
	public GameObject BombExplodeFxPrefab;
	public GameObject WoodExplodeFxPrefab;
	public GameObject StoneExplodeFxPrefab;
	public GameObject GlitchHitGroundFxPrefab;
	public GameObject BananaHitFxPrefab;
	public GameObject LightningFxPrefab;
	public GameObject AuraFxPrefab;
	public GameObject GroundSmokeFxPrefab;
	public GameObject BumpFxPrefab;
	public GameObject HeartFxPrefab;
	public GameObject CometFxPrefab;

	//Sound Effects	
	public string ClickPopClip = "Sfx/Foo_FX_DropTile_Pop2";
	/// <summary>
	/// Each string is a path under a Resources folder without a file extension, which is the form
	/// Resources.Load expects; a path that matches no asset makes it return null. These are public
	/// serialized fields, so values saved in a scene or prefab take precedence over these
	/// initializers.
	/// </summary>
	public string TouchEventClip = "Sfx/Foo_FX_DropTile_Pop1";
	public string GetStarClip = "Sfx/Foo_FX_CollectStar2";
	public string StarAwardClip = "Sfx/correct";
	public string MunchClip = "Sfx/Foos_FooEat";
	public string BurpClip = "Sfx/belch_14";
	public string FartClip = "Sfx/fart01";
	public string JumpClip = "Sfx/Foo_FX_FooJump9";
	public string JumpLandClip = "Sfx/TEMP_jumpLand";
	public string CoinClip = "Sfx/coin1";
	public string ParameterClip = "Sfx/Foo_FX_DropTile_Mechanical1";
	public string BreakWood = "Sfx/Foo_FX_BreakWood1";
	/// <summary>
	/// Same path as BreakWood, so both events play one clip unless the Inspector sets them apart.
	/// </summary>
	public string BreakStone = "Sfx/Foo_FX_BreakWood1";
	public string BuildCrateOn = "Sfx/Foos_FooBuild_Jump_On_Hat";
	public string BuildCrateOff = "Sfx/Foos_FooBuild_Jump_Off_Hat";
	public string BuildCrateLoop = "Sfx/Foos_FooBuild_Crank2";
	/// <summary>
	/// TireImpact holds this same path.
	/// </summary>
	public string Bump = "Sfx/Foo_FX_FooBump2";
	public string DeleteCode = "Sfx/Foo_FX_DeleteCode2";
	public string PopupOpen = "Sfx/Foo_FX_PopupOpen3";
	public string PopupClose = "Sfx/Foo_FX_PopupClose4";
	public string Cook = "Sfx/Foos_FooCook";
	public string Dazed = "Sfx/Foos_FooDazed";
	public string Diagnose = "Sfx/Foos_FooDiagnose";
	public string Siren = "Sfx/Foos_FooSiren1";
	public string Throw = "Sfx/Foo_Throw"; 
	public string Explode = "Sfx/Foos_FX_DynomiteExplode"; 
	public string Grow = "Sfx/Foos_Grow";
	public string Shrink = "Sfx/Foos_Shrink";
	public string GlitchStatic = "Sfx/Foos_GlitchElectricField";	 
	public string CrateImpact = "Sfx/Foos_WoodImpact3"; 
	public string TireImpact = "Sfx/Foos_FX_FooBump2";
	public string LevelWin = "Sfx/Foos_LevelWin";
	public string LevelWinNoCheering = "Sfx/Foos_LevelWin_NoCheering";
	public string LevelFail = "Sfx/Foos_MissionFail";
	public string ChestUnlock = "Sfx/lock_treasure_chest_handling_03";
	public string ChestOpen = "Sfx/trunk_wooden_creaky_old_open_01";
	public string Thunder = "Sfx/thunder06"; 
	public string Rain = "Sfx/rain_forest_02_15";
	public string BananaImpact = "Sfx/splat_07"; 
	public string GiveKey = "Sfx/Foos_FX_FooSeeEvent_v3";
	public string BarrelRoll = "Sfx/Foos_BarrelRoll";
	public string TruckHonk = "Sfx/truck_air_horn_02";
	public string BalloonInflate = "Sfx/balloon_blow_up_09";
	public string BalloonManipulate = "Sfx/balloon_rub_02";
	public string BalloonPop = "Sfx/balloon_pop_16";
	public string Stomp = "Sfx/TEMP_stomp";
	public string Shout = "Sfx/TEMP_shout";
	public string Damage = "Sfx/TEMP_damage";
	public string SpacePortal = "Sfx/space_portal";
	public string Jetpack = "Sfx/jetpack";
	public string SpaceBoxBump = "Sfx/cartoon_boing";
	/// <summary>
	/// SpaceBoxBump, AsteroidBump and AlienBump share one path; changing one field only affects the
	/// script that reads it.
	/// </summary>
	public string AsteroidBump = "Sfx/cartoon_boing";
	public string AlienBump = "Sfx/cartoon_boing";
	public string TractorBeamStuck = "Sfx/alien_tractor_beam";
	public string Comet = "Sfx/comet";
	public string DogBark = "Sfx/dog_bark";
	public string PigEat = "Sfx/pig_eating";
	public string PigOink = "Sfx/pig_oink";
	/// <summary>
	/// Same path as MunchClip.
	/// </summary>
	public string FooEat = "Sfx/Foos_FooEat";
	public string BlenderWhir = "Sfx/blender";
	public string FryingPanSizzle = "Sfx/frying_pan_sizzling";
	public string PotBubble = "Sfx/pot_bubbling";
	public string FridgeOpen = "Sfx/fridge_door_open";
	public string FridgeClose = "Sfx/fridge_door_close";
	public string KitchenFooEat = "Sfx/Kitchen_FooEat";

	private void Awake()
	{
		// Passing the component keeps its whole GameObject; Unity applies this only to root
		// objects, so the library must sit at the scene root to survive loads.
		DontDestroyOnLoad(this);
	}
}
