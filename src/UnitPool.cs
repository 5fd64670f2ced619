/*
 * Builds one inactive template GameObject for each unit asset, caches it, and hands out active
 * copies. Load takes the spawn unit names from NavigationPath and resolves each name to its
 * UnitAssetData through ConfigDataManager. AddUnitGameObject then builds the template with
 * GetUnitGameObject and stores it under the asset's name. GetUnitCharacter builds a missing
 * template on demand and returns an activated Instantiate copy. UnLoad destroys only the cached
 * templates; copies already handed out stay in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnitSpace;

public class UnitPool
{
    private const string kRootPrefabPath = "Units/Bodypart/Root_01";
    private const string kSlotHead = "Head";
    private const string kSlotRightHand = "Bip001 R Hand";
    private const string kSlotWeapon = "Weapon";
    private const string kSlotBeard = "Beard_B";

    /// <summary>
    /// Template cache keyed by UnitAssetData.name. Every entry is deactivated, so only the clones
    /// made in GetUnitCharacter take part in the scene.
    /// </summary>
    private Dictionary< string, GameObject > _units = new Dictionary< string, GameObject >();

    public UnitPool() { }

    public void Load()
    {
        List<string> unitNames = SingletonMonoBehaviour<NavigationPath>.Instance.GetAllSpawnUnitName();
        
        foreach(string name in unitNames)
        {
            UnitData unitData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetUnitData(name);
            // The asset record is found through the UnitData's unitAssetData field, not the unit
            // name. Two units that share one asset therefore produce a single template, because
            // AddUnitGameObject skips names it already holds.
            UnitAssetData assetData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetUnitAssetData(unitData.unitAssetData);

            AddUnitGameObject(assetData);
        }
    }

    public void UnLoad()
    {
        foreach( GameObject go in _units.Values )
        {
            GameObject.Destroy( go );
        }

        // The cache is cleared after destroying its entries, so a later GetUnitCharacter rebuilds
        // templates instead of cloning destroyed objects.
        _units.Clear();
    }

    /// <summary>
    /// Local transforms that AddAttachment applies relative to each slot. Despite the k prefix
    /// these are instance fields, not constants. The hat and helmet sets are identical, and the
    /// grenade reuses the radio set.
    /// </summary>
    Vector3 kWeaponLocalPosition = new Vector3( -8.583068e-08f, -1.525879e-07f, 1.525879e-07f );
    Vector3 kWeaponLocalEulerAngles = new Vector3( -90.0f, -90.0f, 0.0f );
    Vector3 kWeaponLocalScale = new Vector3( 1.0f, 1.0f, 1.0f );

    Vector3 kHatLocalPosition = new Vector3( -1.837345f, 0.04752653f, 0.2530392f );
    Vector3 kHatLocalEulerAngles = new Vector3( 1.467926f, 97.84146f, -87.6395f );
    Vector3 khatLocalScale = new Vector3( 1.0f, 1.0f, 1.0f );

    Vector3 kHelmetLocalPosition = new Vector3( -1.837345f, 0.04752653f, 0.2530392f );
    Vector3 kHelmetLocalEulerAngles = new Vector3( 1.467926f, 97.84146f, -87.6395f );
    Vector3 kHelmetLocalScale = new Vector3( 1.0f, 1.0f, 1.0f );

    Vector3 kRadioLocalPosition = new Vector3( -0.005739583f, -0.02237495f, -0.007851262f );
    Vector3 kRadioLocalEulerAngles = new Vector3( 5.971114f, -91.10632f, 180.0f );
    Vector3 kRadioLocalScale = new Vector3( 1.0f, 1.0f, 1.0f );

    Vector3 kDaggerLocalPosition = new Vector3( 0.0f, 0.0f, 0.0f );
    Vector3 kDaggerLocalEulerAngles = new Vector3( 5.971114f, -91.10632f, 180.0f );
    Vector3 kDaggerLocalScale = new Vector3( 1.0f, 1.0f, 1.0f );

    Vector3 kBeardLocalPosition = new Vector3(  1.607519f,  0.008008778f, 0.0f );
    Vector3 kBeardrLocalEulerAngles = new Vector3( 0.0f, -90.0f, 180.0f );
    Vector3 kBeardLocalScale = new Vector3( 1.0f, 1.0f, 1.0f );

    private void AddUnitGameObject( UnitAssetData assetData )
    {
        // A duplicate name is ignored. A failed build returns null and is not cached, so the next
        // GetUnitCharacter for that name tries to build it again.
        if( !_units.ContainsKey( assetData.name ) )
        {
            GameObject go = GetUnitGameObject( assetData );
            if( go != null )
            {
                // The template is deactivated before caching. Instantiate copies keep that
                // inactive state until GetUnitCharacter activates them.
                go.SetActive( false );

                _units.Add( assetData.name, go );
            }
        }
    }

    private GameObject AddAttachment( GameObject gameObject, GameObject assetPrefab, string slotName, Vector3 localPosition, Vector3 localEulerAngles, Vector3 localScale )
    {
        // Returns null without instantiating anything when the slot name is not in the hierarchy
        // or the prefab did not load. This is how a unit without a given optional part ends up
        // without that attachment.
        Transform slotTransform = TransformUtil.FindTransformRecursive( gameObject.transform, slotName );
        
        if( slotTransform != null && assetPrefab != null )
        {
            GameObject attachemnt = GameObject.Instantiate( assetPrefab ) as GameObject;
            TransformUtil.MakeChild( slotTransform, attachemnt, true );

            // The local values are set after parenting, so they are relative to the slot bone
            // whatever MakeChild did with the world transform.
            attachemnt.transform.localPosition  = localPosition;
            attachemnt.transform.localEulerAngles      = localEulerAngles;
            attachemnt.transform.localScale = localScale;

            return attachemnt;
        }

        return null;
    }

    public GameObject GetUnitCharacter( string name )
    {
        GameObject result = null;

        // On a cache miss the asset data is fetched using the requested name itself. The second
        // lookup below then decides the result: a failed build leaves no entry, and the method
        // returns null.
        if (!_units.TryGetValue(name, out result))
        {
            UnitAssetData assetData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetUnitAssetData(name);
            AddUnitGameObject( assetData );
        }
        
        if(_units.TryGetValue(name, out result) && result != null)
        {
            // The caller receives a fresh active copy and owns it; UnLoad never destroys these
            // copies.
            GameObject clone = GameObject.Instantiate( result ) as GameObject;
            clone.SetActive( true );

            return clone;
        }

        return null;
    }

    public GameObject GetUnitGameObject( UnitAssetData assetData )
    {
        //素体
        string rootPath = assetData.root;
        //ユニット名
        string name     = assetData.name;
        //胴体
        string body     = assetData.body;
        //頭
        string head     = assetData.head;
        //腕
        string arm      = assetData.arm;
        //武器
        string weapon   = assetData.weapon;
        //帽子
        string hat      = assetData.hat;
        //スカーフ
        string scarf    = assetData.scarf;
        //ヘルメット
        string helmet   = assetData.helmet;
        //ヘルメットシールド
        string helmetShield = assetData.helmetShield;
        //メガネ
        string faceGlasses  = assetData.faceGlasses;
        //防弾チョッキ
        string bodyArmor = assetData.bodyArmor;
        //通信機
        string radio     = assetData.radio;
        //ナイフ
        string dagger    = assetData.dagger;
        //髪の毛
        string hair     = assetData.hair;
        //服
        string clothes  = assetData.clothes;
        //手榴弾
        string grenade     = assetData.grenade;
        //爆弾ベルト
        string bombBelt     = assetData.bombBelt;
        //爆弾パック
        string bombPack     = assetData.bombPack;
        //弾ベルト
        string cartridgeBelt = assetData.cartridgeBelt;
        //グレネード帯
        string grenadeBelt  = assetData.grenadeBelt;
        //医療パック
        string medicPack    = assetData.medicPack;
        //通信パック
        string radioPack    = assetData.radioPack;
        //工具帯
        string toolBelt      = assetData.toolBelt;
        //戦闘服
        string fatigueDress  = assetData.fatigueDress;
        //髭
        string beard        = assetData.beard;

        //RootPath
        GameObject rootPrefab = Resources.Load(rootPath) as GameObject;
        if( rootPrefab == null )
        {
            // Fallback when the configured root does not load: the last two characters are dropped
            // and the load is retried. For example, a path ending in Body_03 becomes one ending in
            // Body_.
            rootPath = rootPath.Remove( rootPath.Length - 2, 2 );
            rootPrefab = Resources.Load(rootPath) as GameObject;
        }

        if( rootPrefab == null )
        {
            Debug.LogError( "root不能为空" );

            // Returning null here means AddUnitGameObject caches nothing for this asset.
            return null;
        }

        GameObject enmeyGameObject = GameObject.Instantiate( rootPrefab ) as GameObject;
        enmeyGameObject.name = name;

        // The root's bone map is built once and shared by every skinned part merged below.
        Dictionary<string, Transform> unitBoneMap = BonesReplacer.GetBonesMap( enmeyGameObject );
        string[] attachmentPaths = new string[] { head,   body,   arm,   scarf, bodyArmor, hair, clothes, grenade,  bombBelt,  bombPack,  cartridgeBelt,  grenadeBelt,  medicPack,  radioPack,  toolBelt,  fatigueDress };
        for( int i = 0; i< attachmentPaths.Length; ++i )
        {
            // Each skinned part is instantiated, rebound onto the root's bones by ReplaceBones,
            // and its temporary clone is destroyed at once. Anything ReplaceBones leaves under
            // that clone goes with it. Paths that load nothing are skipped.
            GameObject go = Resources.Load( attachmentPaths[i] ) as GameObject;
            if( go != null )
            {
                GameObject clone = GameObject.Instantiate( go ) as GameObject;
                BonesReplacer.ReplaceBones( clone, enmeyGameObject, unitBoneMap );
                GameObject.Destroy( clone );
            }
        }
        
        // The weapon, dagger and grenade attachments are renamed through GetBodypartName. This
        // replaces the name Instantiate gives a clone.
        GameObject weaponObj = AddAttachment( enmeyGameObject, Resources.Load( weapon ) as GameObject, kSlotWeapon, kWeaponLocalPosition, kWeaponLocalEulerAngles, kWeaponLocalScale );
        
        if( weaponObj != null )
        {
            weaponObj.name = UnitAssetData.GetBodypartName( weapon );
        }
        // The hat, helmet, helmet shield and glasses all go on the Head slot. The last three share
        // the helmet transform, so several of them can sit on one unit at once.
        AddAttachment( enmeyGameObject, Resources.Load( hat ) as GameObject, kSlotHead, kHatLocalPosition, kHatLocalEulerAngles, khatLocalScale );

        AddAttachment( enmeyGameObject, Resources.Load( helmet ) as GameObject, kSlotHead, kHelmetLocalPosition, kHelmetLocalEulerAngles, kHelmetLocalScale );
        AddAttachment( enmeyGameObject, Resources.Load( helmetShield ) as GameObject, kSlotHead, kHelmetLocalPosition, kHelmetLocalEulerAngles, kHelmetLocalScale );
        AddAttachment( enmeyGameObject, Resources.Load( faceGlasses ) as GameObject, kSlotHead, kHelmetLocalPosition, kHelmetLocalEulerAngles, kHelmetLocalScale );

        AddAttachment( enmeyGameObject, Resources.Load( radio ) as GameObject, kSlotRightHand, kRadioLocalPosition, kRadioLocalEulerAngles, kRadioLocalScale );

        weaponObj = AddAttachment( enmeyGameObject, Resources.Load( dagger ) as GameObject, kSlotRightHand, kDaggerLocalPosition, kDaggerLocalEulerAngles, kDaggerLocalScale );
        if( weaponObj != null )
        {
            weaponObj.name = UnitAssetData.GetBodypartName( dagger );
        }
        weaponObj = AddAttachment( enmeyGameObject, Resources.Load( grenade ) as GameObject, kSlotRightHand, kRadioLocalPosition, kRadioLocalEulerAngles, kRadioLocalScale );
        if( weaponObj != null )
        {
            weaponObj.name = UnitAssetData.GetBodypartName( grenade );
        }

        AddAttachment( enmeyGameObject, Resources.Load( beard )  as GameObject, kSlotBeard, kBeardLocalPosition, kBeardrLocalEulerAngles, kBeardLocalScale );

        // ShotEvaluator is set up last so that GetComponentsInChildren sees every part and
        // attachment created above. Anything attached after these calls would be missing from its
        // region maps and colliders.
        ShotEvaluator shotEvaluator = enmeyGameObject.AddComponent<ShotEvaluator>();
        shotEvaluator.SetTextureRegionMaps( enmeyGameObject.GetComponentsInChildren<TextureRegionMap>() );
        shotEvaluator.SetMeshColliders( enmeyGameObject.GetComponentsInChildren<MeshCollider>() );
        shotEvaluator.SetSkinMeshColliders( enmeyGameObject.GetComponentsInChildren<SkinnedMeshCollider>() );
        
        return enmeyGameObject;
    }
}
