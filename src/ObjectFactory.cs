/*
 * Instantiates heroes, wooden dolls, room walls, room objects and item props from prefab arrays,
 * loading some prefabs from Resources on first use and caching them. Hero creation spawns a core
 * body and loads the chosen costume prefab once per costume. It then moves the costume's renderers
 * into the hero's two LOD levels and merges the costume onto the body. Room objects get a depth
 * offset by kind and can be turned into draggable tool objects. Awake fills the
 * costume-to-resource-name table that every costume load reads, and OnLevelWasLoaded fills
 * RoomsObject from Resources in certain scenes when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ObjectFactory : MonoBehaviour
{
    public GameObject[] CharacterCore;
    public GameObject[] RoomComponent;
    public GameObject[] RoomsObject;

    public GameObject[] WoodenDoll;
    public GameObject[] InappObject;

    /// <summary>
    /// Maps each costume to the resource file name used in both the in-game and shop costume
    /// folders; loading a costume that has no entry throws KeyNotFoundException.
    /// </summary>
    SortedDictionary<HeroCostume, string> costumeName = new SortedDictionary<HeroCostume, string>();

    //배치되는 객체들의 높이단 번호
    float layer3 = 2.0f;
    /// <summary>
    /// Each value is subtracted from position.z for the objects that use it; with layer3 at 2, a
    /// hero requested at z 0 is placed at z -2 plus the prefab's own offset.
    /// </summary>
    float layer1 = 0.0f;
    float layer2 = 0.0f;
    //Hero가 맵에 배치되는 객체
    SortedDictionary<HeroCostume, GameObject> IngameCostumes = new SortedDictionary<HeroCostume, GameObject>();

    /// <summary>
    /// Builds a playable hero: the core body from CharacterCore[0], then the costume's renderers
    /// wired into the hero's fields and LOD levels, then the costume merged onto the ann_ani child.
    /// </summary>
    public GameObject CreateHero(Vector3 position, HeroCostume setCostume = HeroCostume.DEFAULT, bool removeScript = false)
    {
        //Z축 깊이 배율
        position.z -= layer3;

        //주인공 Unity3D 에니메이션리소스 처리를 위한 추가 내역
        if (CharacterCore[0] == null)
        {
            // Loaded only while the slot is empty, and the animation sound events are attached to
            // the prefab at that moment, so they are set once and not per instance.
            CharacterCore[0] = Resources.Load("HeroCostume/InGame/Ann") as GameObject;
            AniTimeLineSound.SetAnimtationEvent(CharacterCore[0].transform.Find("ann_ani").GetComponent<Animation>(), AniSoundEvent.AnimationModel.ANN);
        }

        //캐릭터 깡통을 생성후
        GameObject heroObj = Instantiate(CharacterCore[0], position + CharacterCore[0].transform.position, Quaternion.identity);
        Character hero = heroObj.GetComponent<Character>();

        //의상을 생성하고
        GameObject costume = null;
        // The first request for a costume loads and caches the prefab; later requests reuse the
        // cached prefab and only instantiate it.
        if (!IngameCostumes.TryGetValue(setCostume, out costume))
        {
            costume = Resources.Load("HeroCostume/InGame/" + costumeName[setCostume]) as GameObject;
            IngameCostumes.Add(setCostume, costume);
        }
        CostumeBody costumeData = Instantiate(costume).GetComponent<CostumeBody>();

        //해당 정보들을 캐릭터에 넘겨줍니다...
        Transform character = hero.transform.Find("ann_ani");
        LODGroup hero_Lod = character.GetComponent<LODGroup>();
        LOD[] lodGroup = new LOD[2];

        // Index 0 renderers feed the near LOD level and index 1 renderers feed the far one.
        hero.renderBody[0] = costumeData.RenderBody[0] as SkinnedMeshRenderer;
        hero.renderBody[1] = costumeData.RenderBody[1] as SkinnedMeshRenderer;

        hero.renderEye[0] = costumeData.RenderEye[0] as SkinnedMeshRenderer;
        hero.renderEye[1] = costumeData.RenderEye[1] as SkinnedMeshRenderer;

        hero.renderFace = costumeData.RendFace as SkinnedMeshRenderer;
        hero.breathFX = costumeData.BreathFX;

        //배치시 LOD는 보이는 렌더러의 경우 활성화 보이지 않는 렌더러는 비활성화
        lodGroup[0] = new LOD(0.25f, new Renderer[] { hero.renderBody[0], hero.renderEye[0], hero.renderLamp[0], hero.renderLampGlass[0] });
        // Level 0 is used while the hero fills at least 25% of screen height and level 1 down to
        // 1%, below which nothing renders; the lamp renderers come from the hero prefab, not the
        // costume.
        lodGroup[1] = new LOD(0.01f, new Renderer[] { hero.renderBody[1], hero.renderEye[1], hero.renderLamp[1], hero.renderLampGlass[1] });

        hero_Lod.SetLODS(lodGroup);

        //**********배치되는 의상을 맵에 배치된 캐릭터에게 추가합니다****************
        costumeData.CombineToCharacter(character);
        // Bounds are recalculated after the merge so that they cover the renderers the costume
        // added.
        hero_Lod.RecalculateBounds();
        //********************************************************************

        //인스턴싱 해당 의상에 스크립트를 떼어내 촤가 용도로 사용하는 로비 캐릭터
        if (removeScript)
        {
            // Destroy is deferred to the end of the frame, so the next line can still read the
            // CharacterController through the destroyed Character; the result is a display-only
            // hero.
            Destroy(hero);
            Destroy(hero.GetComponent<CharacterController>());
        }

        return heroObj;
    }

    //Costume Shop에 의상을보여주기 위한 목적으로 배치되는 캐릭터들..
    SortedDictionary<HeroCostume, GameObject> ShopCostumes = new SortedDictionary<HeroCostume, GameObject>();
    /// <summary>
    /// Instantiates only the dressed body from the shop costume folder, using a cache separate from
    /// the in-game costumes.
    /// </summary>
    public GameObject CreateCostumeShopHeroBody(HeroCostume setCostume)
    {
        GameObject costume = null;
        if (!ShopCostumes.TryGetValue(setCostume, out costume))
        {
            costume = Resources.Load("HeroCostume/ShopCostume/" + costumeName[setCostume]) as GameObject;
            ShopCostumes.Add(setCostume, costume);
        }

        //의상을 입은 몸체만 생성해서 전시해줍니다.
        GameObject costumeBody = Instantiate(costume);

        return costumeBody;
    }

    //Costume Shop에서 전시되는 의상을 배치해주는 함수
    public GameObject CreateHeroforCostumeShop(Vector3 setPosition, HeroCostume setCostume)
    {
        // Slot 2 holds the shop body, which is loaded on first use.
        if (CharacterCore[2] == null)
        {
            CharacterCore[2] = Resources.Load("HeroCostume/ShopCostume/ann") as GameObject;
        }

        //캐릭터 깡통을 생성후
        GameObject heroObj = Instantiate(CharacterCore[2], setPosition, Quaternion.identity);
        // The costume name is stored on the object so that ChangeHeroCostume can tell which
        // costume it wears.
        heroObj.name = setCostume.ToString();
        GameObject costumeBody = CreateCostumeShopHeroBody(setCostume);

        costumeBody.transform.parent = heroObj.transform;
        costumeBody.transform.localPosition = Vector3.zero;

        // Each reparent removes child 0 from costumeBody, so the count falls to zero and the
        // emptied body can be destroyed, leaving only its parts under the hero.
        while (costumeBody.transform.childCount != 0)
        {
            costumeBody.transform.GetChild(0).parent = heroObj.transform;
        }

        Destroy(costumeBody);

        return heroObj;
    }

    /// <summary>
    /// Replaces a shop hero with one in the new costume at the same position; the new object is not
    /// returned. Destroy is deferred, so the old transform is still readable after the call.
    /// </summary>
    public void ChangeHeroCostume(GameObject costume, HeroCostume setCostume)
    {
        //배치된 캐릭터가 해당 의상과 동일하면 아무것도 하지 않습니다
        if (costume.name == setCostume.ToString()) return;

        Destroy(costume);
        CreateHeroforCostumeShop(costume.transform.position, setCostume);
    }

    public GameObject CreateWoodenDoll(Vector3 position)
    {
        if (CharacterCore[1] == null)
        {
            CharacterCore[1] = Resources.Load("marionette") as GameObject;
            AniTimeLineSound.SetAnimtationEvent(CharacterCore[1].transform.Find("marionette_ani").GetComponent<Animation>(), AniSoundEvent.AnimationModel.MARIONETTE);
        }
        // The doll sits 2 units lower on z and 8.5 units higher than the requested point, and it
        // keeps the prefab's rotation.
        position.z -= layer3;
        position.y += 8.5f;
        GameObject woodenDoll = CharacterCore[1];
        return Instantiate(woodenDoll, position + woodenDoll.transform.position, woodenDoll.transform.rotation);
    }


    public GameObject CreateRoom(Vector3 position)
    {
        // Uses no prefab offset, unlike the other create methods.
        return Instantiate(RoomComponent[0], position, Quaternion.identity);
    }

    public GameObject CreateRoomWall(int wallDir, RoomWallType wallType, Vector3 roomPosition)
    {
        GameObject wall = null;

        switch (wallType)
        {
            case RoomWallType.Gold:
            case RoomWallType.Crack:
                // Walls are laid out three per direction in RoomComponent, so direction 2 picks
                // the wall type's enum value plus 6.
                int wall_id = (int)wallType + wallDir * 3;
                wall = Instantiate(RoomComponent[wall_id], roomPosition + RoomComponent[wall_id].transform.position, RoomComponent[wall_id].transform.rotation);
                break;

            case RoomWallType.Door: //일반
            case RoomWallType.DoorGold: //금
            case RoomWallType.DoorSilver: //은
            case RoomWallType.DoorBronze: //동
                // Door walls exist only for directions 1 and 3; any other direction leaves wall
                // null, and the method returns null.
                if (wallDir == 1)
                {
	                wall = Instantiate(RoomComponent[13], roomPosition + RoomComponent[13].transform.position, RoomComponent[13].transform.rotation);
                }
                else if (wallDir == 3)
                {
	                wall = Instantiate(RoomComponent[14], roomPosition + RoomComponent[14].transform.position, RoomComponent[14].transform.rotation);
                }

                if (wall != null)
                {
                    // Lock type counts from the value after Door: that value gives 0, and plain
                    // Door gives -1.
                    int lockType = (int)wallType - (int)(RoomWallType.Door + 1);
                    wall.GetComponent<Door>().InitLockType(lockType);
                }
                break;
            // None, and any type not listed, returns null.
            case RoomWallType.None:
                break;
        }
        return wall;
    }

    public GameObject CreateRoomChainLock(Transform setRoom)
    {
        // The lock is parented to the room at zero local offset, so it moves with the room.
        GameObject chainLock = Instantiate(RoomComponent[15]);
        chainLock.transform.parent= setRoom;
        chainLock.transform.localPosition = Vector3.zero;
        return chainLock;
    }

    public GameObject CreateRoomObject(int objectID, Vector3 position, bool isToolObject = false)
    {
        int outSubType = 0;
        // Splits a saved object ID into its type and a subtype before delegating.
        RoomObject.ObjectType createObjectType = ObjectIDInSaveLoadData.ConvertDataIDToType(objectID, out outSubType);

        return CreateRoomObject(createObjectType, position, outSubType, isToolObject);
    }

    /// <summary>
    /// For most types subType packs two digits: the tens digit is the variant passed to SetSubType
    /// or added to the mirror index, and for the ventilator a units digit of 1 adds poison gas, so
    /// 21 gives variant 2 with gas. Key uses the whole subType as an offset from index 3.
    /// </summary>
    public GameObject CreateRoomObject(RoomObject.ObjectType createObjectType, Vector3 position, int subType = 0, bool isToolObject = false)
    {
        GameObject go = null;

        //Z축 깊이 배율
        switch (createObjectType)
        {
            case RoomObject.ObjectType.Ladder:
                position.z -= layer2;
                go = Instantiate(RoomsObject[11], position + RoomsObject[11].transform.position, RoomsObject[11].transform.rotation);
                break;
            case RoomObject.ObjectType.Exit:
                position.z -= layer1;
                go = Instantiate(RoomsObject[10], position + RoomsObject[10].transform.position, RoomsObject[10].transform.rotation);
                break;
            case RoomObject.ObjectType.Phone:
                {
                    position.z -= layer2;
                    GameObject Phone = RoomsObject[12];
                    go = Instantiate(Phone, position + Phone.transform.position, Phone.transform.rotation);
                    go.GetComponent<Phone>().SetSubType(subType/10); break;
                }
            case RoomObject.ObjectType.Closet:
                {
                    position.z -= layer2;
                    GameObject Closet = RoomsObject[1];
                    go = Instantiate(Closet, position + Closet.transform.position, Closet.transform.rotation); ;
                    go.GetComponent<Closet>().SetSubType(subType / 10); break;
                }  
            case RoomObject.ObjectType.Mirror:
                {
                    position.z -= layer1;
                    // With subType 10 this picks RoomsObject[8].
                    GameObject Mirror = RoomsObject[7 + subType/10]; 
                    go = Instantiate(Mirror, position + Mirror.transform.position, Mirror.transform.rotation);
                }
                break;

            case RoomObject.ObjectType.Ventilator:
                {
                    position.z -= layer2;
                    GameObject Ventilator = RoomsObject[13];
                    go = Instantiate(Ventilator, position + Ventilator.transform.position, Ventilator.transform.rotation);
                    go.GetComponent<Ventilator>().SetSubType(subType / 10);

                    // POISON GAS 설정
                    if (subType % 10 == 1)
                        go.GetComponent<Ventilator>().SetPoisonGas();

                    RemoveLightParts(go);
                    break;
                }


            case RoomObject.ObjectType.Magnetic:
                {
                    position.z -= layer1;
                    go = Instantiate(RoomsObject[6], position + RoomsObject[6].transform.position, RoomsObject[6].transform.rotation);
                    break;
                }

            case RoomObject.ObjectType.Compass:
                {
                    position.z -= layer1;
                    GameObject Compass = RoomsObject[2];
                    go = Instantiate(Compass, position + Compass.transform.position, Compass.transform.rotation);
                    go.GetComponent<Compass>().SetSubType(subType / 10);
                    break;
                }

            case RoomObject.ObjectType.Bomb:
                {
                    position.z -= layer2;
                    go = Instantiate(RoomsObject[0], position + RoomsObject[0].transform.position, RoomsObject[0].transform.rotation);
                    break;
                }

            case RoomObject.ObjectType.Key:
                {
                    position.z -= layer3;
                    GameObject key = RoomsObject[3+subType];
                    go = Instantiate(key, position + key.transform.position, key.transform.rotation);
                    break;
                }

            case RoomObject.ObjectType.VentilatorSwitch:
                {
                    // Subtracting layer2 - 2.8 while layer2 is 0 moves the switch 2.8 units up
                    // along z.
                    position.z -= layer2 - 2.8f;
                    GameObject ventSwitch = RoomsObject[14];
                    go = Instantiate(ventSwitch, position + ventSwitch.transform.position, ventSwitch.transform.rotation);
                    go.GetComponent<VentilatorSwitch>().SetSubType(subType / 10);
                    break;
                }
            case RoomObject.ObjectType.MapItem_Bomb:
                {
                    //위치를 움직이면 않되내요..
                    GameObject key = RoomsObject[15];
                    // Map items take no depth offset.
                    go = Instantiate(key, position + key.transform.position, key.transform.rotation);
                    break;
                }
            case RoomObject.ObjectType.MapItem_CellPhone:
                {
                    GameObject cellphone = RoomsObject[16];
                    go = Instantiate(cellphone, position + cellphone.transform.position, cellphone.transform.rotation);
                    break;
                }
        }

        // Unlisted types leave go null and skip this block. Tool objects get a drag component and
        // a kinematic rigidbody without gravity, and their root collider is forced on as a
        // trigger, so the root must have a Collider.
        if(isToolObject && go != null)
        {
            go.AddComponent<MouseMoveObject>();
            Rigidbody rigi = go.AddComponent<Rigidbody>();
            rigi.useGravity = false;
            rigi.isKinematic = true;

            //관련 DestroyOnCollisionState 문제가 발생할 가능성이 크니 이렇게 처리함..
            go.GetComponent<Collider>().enabled = true;
            go.GetComponent<Collider>().isTrigger = true;
        }

        return go;
    }

    /// <summary>
    /// Lowers the part by 8.5 units and spreads types 0 to 5 along x between -5 and 5; any other
    /// type gets no x shift but must still be a valid WoodenDoll index.
    /// </summary>
    public GameObject CreateWoodenDollParts(Vector3 position, int type)
    {
        position.z -= layer3;
        position.y -= 8.5f;

        switch (type)
        {
            case 0: position.x += -3.0f; break;
            case 1: position.x += 5.0f; break;
            case 2: position.x += 3.0f; break;
            case 3: position.x += -5.0f; break;
            case 4: position.x += 1.0f; break;
            case 5: position.x += -1.0f; break;
        }
        GameObject woodenDoll = WoodenDoll[type];

        GameObject objectPart = Instantiate(woodenDoll, position + woodenDoll.transform.position, woodenDoll.transform.rotation);
        RemoveLightParts(objectPart);

        return objectPart;
    }

    /// <summary>
    /// Disables each renderer whose object is named exactly highlightplane, among the active
    /// children and the root.
    /// </summary>
    public void RemoveLightParts(GameObject obj)
    {
        Renderer[] parts = obj.GetComponentsInChildren<Renderer>();
        foreach (Renderer part in parts)
            if (part.gameObject.name.Equals("highlightplane"))
                part.enabled = false;
    }    

    /// <summary>
    /// In tool mode the collider is enabled but, unlike in CreateRoomObject, it is not made a
    /// trigger.
    /// </summary>
    public GameObject CreateCellPhone(Vector3 position, bool isToolObject = false)
    {
        GameObject cellPhone = InappObject[1];
        GameObject item = Instantiate(cellPhone, position + cellPhone.transform.position, cellPhone.transform.rotation);

        //도구로 쓰일 경우 Collider를 dynamic으로, rigidbody를 추가함.
        if (isToolObject)
        {
            item.GetComponent<Collider>().enabled = true;
            item.AddComponent<MouseMoveObject>();
            Rigidbody rigi = item.AddComponent<Rigidbody>();
            rigi.useGravity = false;
            rigi.isKinematic = true;
        }

        return item;
    }


    public GameObject CreatePotableMagnet(Vector3 position)
    {
        GameObject potable_magnet = InappObject[0];
        return Instantiate(potable_magnet, position + potable_magnet.transform.position, potable_magnet.transform.rotation);
    }
    /// <summary>
    /// Must run before any costume is loaded; Add throws if it runs twice.
    /// </summary>
    private void InitCostumeName()
    {
        costumeName.Add(HeroCostume.DEFAULT, "pajamas");
        costumeName.Add(HeroCostume.ENGINEER, "engineer");
        costumeName.Add(HeroCostume.HIGHSCHOOLGIRL, "student");
        costumeName.Add(HeroCostume.THIEF, "thief");
        costumeName.Add(HeroCostume.ANGEL, "angel");
        costumeName.Add(HeroCostume.MILITARYGIRL, "army");
        costumeName.Add(HeroCostume.SCIENTIST, "scientist");
        costumeName.Add(HeroCostume.MARINE, "sailor");
        costumeName.Add(HeroCostume.SPECIALAGENT, "spy");
    }
    void Awake()
    {
        // Keeps the factory and its caches across scene loads.
        DontDestroyOnLoad(gameObject);

        InitCostumeName();
    }

    void OnLevelWasLoaded(int level)
    {
        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        //로딩시가 아니면 작동되는 곳
        if ((sceneName == "Intro" || sceneName == "Intro_Baked" || sceneName == "MapTool" || sceneName == "MainMenu"))
        {
            // Loads only when the inspector array is empty, so the fixed indices used by
            // CreateRoomObject then refer to positions in the loaded array.
            if (RoomsObject.Length == 0)
                RoomsObject = Resources.LoadAll("IngameObject").Cast<GameObject>().ToArray();
        }
                       
    }
}
