/*
 * Keeps one cage's animals and environment objects as children of four parent transforms: normal
 * animals under animalParent, visitors under visitingAnimalParent, teachers under
 * teacherAnimalParent and environment objects under envObjectParent. Every count and lookup reads
 * those children, so the parent an object is attached to is what puts it in a group. SpawnAnimal
 * loads the prefab, picks the parent from the invite type and adds touch and common-holder parts;
 * the invite methods wrap it with the invite sequence, the InvitedAnimal event and the skip UI.
 * SpawnEnvObject places objects on the ground collider's bounds and rebuilds envPoint, and the buy
 * button follows isActiveCage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Cage : MonoBehaviour
{
    /// <summary>
    /// SpawnEnvObject moves each new environment object to the closest point on this collider's
    /// bounding box, not on the mesh surface itself.
    /// </summary>
    public MeshCollider groundMeshCollider;
	//cage
	public bool isActiveCage = false;
	//animal
	GameObject animal;

    //button
    public GameObject buyCageBtn;
    public Transform uiParent;
    public Text cagePrice;

    //parents
    public Transform animalParent;
	public Transform visitingAnimalParent;
    public Transform teacherAnimalParent;
	public Transform envObjectParent;
	//animal position info
	public Transform InvitedStartPosition;
	public Transform InvitedEndPosition;
	public Transform[] GreetingPosition;
	/// <summary>
	/// Cursor for GetRandomGreetingPosition; it persists between calls and wraps at
	/// GreetingPosition.Length, so positions are handed out in turn rather than at random.
	/// </summary>
	int greetingpositionIndex = 0;

	public ScriptableObjectGameObjectList EnvObjectPrefabList;

    /// <summary>
    /// Slot limits returned by GetCurrentAllowedAnimalSlot and GetCurrentAllowedEnvSlot; those
    /// return statements convert the ScInt values to int implicitly.
    /// </summary>
    public ScInt availableAnimalSlotNum;
    public ScInt availableLandScapeSlotNum;
    public ScInt availableHarvestSlotNum;

    /// <summary>
    /// Sum of data.envPoint over every EnvObject under this cage, rebuilt from zero by
    /// UpdateEnvPoint after each spawn and zeroed by Reset.
    /// </summary>
    public ScInt envPoint = 0;

    private void Awake()
    {
        // Wires the buy button to CageManager, so CageManager.instance must already be assigned
        // when this Awake runs or the listener line throws.
        if (buyCageBtn != null)
        {
            Button btn = buyCageBtn.GetComponentInChildren<Button>();
            btn.onClick.AddListener(CageManager.instance.Onclick_cageBuyBtn);
        }
    }

    private void OnEnable()
    {
    }

    public void SetCageBtnPrice(int price)
    {
        if (cagePrice != null)
        {
            cagePrice.text = price.ToString();
        }
    }

    // Use this for initialization..
    void Start () {
        CheckAfterLoad();
        SetBuyCageBtnActive();
    }

    public void Init()
    {
        // Touches no cage state; it derives the season type from the schedule's month index plus
        // one and applies it through ScheduleManager.
        ScheduleManager.instance.SetSeason(ScheduleManager.GetSeasonType((ScheduleManager.instance.currentMonthIndex + 1)));
    }

    public void SetBuyCageBtnActive()
    {
        if (buyCageBtn != null)
        {
            // The button shows only while the cage is not yet active; a cage with no buyCageBtn
            // simply skips this.
            buyCageBtn.SetActive(!isActiveCage);
        }
    }

	public void BuyCage_complete () {
		isActiveCage = true;
        SetBuyCageBtnActive();
    }

    public void CheckAfterLoad()
    {
        // Only normal animals under animalParent are checked; visiting and teacher animals are
        // left alone.
        var animalControllers = animalParent.GetComponentsInChildren<AnimalController>();
        foreach (var animalController in animalControllers)
        {
            animalController.CheckFavoriteEnvObject();
        }
    }
    
    /// <summary>
    /// Returns the cage to its unbought state and removes every animal and environment object under
    /// the four parents.
    /// </summary>
    public void Reset()
    {
        isActiveCage = false;

        envPoint = 0;

        // Each loop detaches the first child before destroying it because Destroy only takes
        // effect at the end of the frame; without SetParent(null) childCount would never drop and
        // the while loop would not end.
        while (animalParent.childCount > 0)
        {
            Transform child = animalParent.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
        while (visitingAnimalParent.childCount > 0)
        {
            Transform child = visitingAnimalParent.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
        while (teacherAnimalParent.childCount > 0)
        {
            Transform child = teacherAnimalParent.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
        while (envObjectParent.childCount > 0)
        {
            Transform child = envObjectParent.GetChild(0);
            child.SetParent(null);
            Destroy(child.gameObject);
        }
    }

	// Update is called once per frame
	void Update () {
       
    }

    #region GetSlot Infos
    /// <summary>
    /// These counts read childCount, which includes inactive children, while the controller and
    /// stat lookups use GetComponentsInChildren, which skips inactive objects by default, so the
    /// two can disagree.
    /// </summary>
    public int GetNormalAnimalNum()
    {
        return animalParent.childCount;
    }

	public int GetInvitedAnimalNum () {
		return visitingAnimalParent.childCount;
	}

    public int GetTeacherAnimalNum ()
    {
        return teacherAnimalParent.childCount;
    }

    public AnimalController[] GetAllAnimalControllers()
    {
        AnimalController[] normalControllers = animalParent.GetComponentsInChildren<AnimalController>();
        AnimalController[] visitedControllers = visitingAnimalParent.GetComponentsInChildren<AnimalController>();
        AnimalController[] teacherControllers = teacherAnimalParent.GetComponentsInChildren<AnimalController>();
        return normalControllers.Concat(visitedControllers).ToArray().Concat(teacherControllers).ToArray();
    }

    public AnimalController[] GetNormalAnimalControllers()
    {
        return animalParent.GetComponentsInChildren<AnimalController>();
    }


    public AnimalStat[] GetAllAnimalStats()
    {
        AnimalStat[] normalStats = animalParent.GetComponentsInChildren<AnimalStat>();
        AnimalStat[] visitedStats = visitingAnimalParent.GetComponentsInChildren<AnimalStat>();
        AnimalStat[] teacherStats = teacherAnimalParent.GetComponentsInChildren<AnimalStat>();
        return normalStats.Concat(visitedStats).ToArray().Concat(teacherStats).ToArray();
    }

    //teacher 목록에서 원하는 수업스킬만 추출하여 내보냄
    public AnimalStat[] GetTeacerStatsBySkillType( SkillType skilltype)
    {
        // Keeps teachers whose baseStat.skillType equals the requested type; with no match, or no
        // teachers, the result is an empty array.
        List<AnimalStat> resultList = new List<AnimalStat>();
        AnimalStat[] teacherStats = GetTeacherAnimalStats();
        foreach (var item in teacherStats)
        {
            if (item.baseStat.skillType == skilltype)
            {
                resultList.Add(item);
            }
        }
        return resultList.ToArray();
    }

    public AnimalStat[] GetNormalAnimalStats()
    {
        return animalParent.GetComponentsInChildren<AnimalStat>();
    }

    public AnimalStat[] GetVisitedAnimalStats()
    {
        return visitingAnimalParent.GetComponentsInChildren<AnimalStat>();
    }

    public AnimalStat[] GetTeacherAnimalStats()
    {
        return teacherAnimalParent.GetComponentsInChildren<AnimalStat>();
    }

    public AnimalController[] GetTeacherAnimalControllers()
    {
        return teacherAnimalParent.GetComponentsInChildren<AnimalController>();
    }

    public AnimalEventMaker[] GetAllAnimalEventMakers()
    {
        // Unlike the stats and controllers lookups, event makers come from normal and visiting
        // animals only; teachers are left out.
        AnimalEventMaker[] normalEventMakers = animalParent.GetComponentsInChildren<AnimalEventMaker>();
        AnimalEventMaker[] visitedEventMakers = visitingAnimalParent.GetComponentsInChildren<AnimalEventMaker>();
        return normalEventMakers.Concat(visitedEventMakers).ToArray();
    }

    public AnimalEventMaker[] GetNormalAnimalEventMakers()
    {
        return animalParent.GetComponentsInChildren<AnimalEventMaker>();
    }


    public AnimalFXrender[] GetAllAnimalFXrenders()
    {
        // Teachers are left out here too; only normal and visiting animals' renderers are
        // combined.
        AnimalFXrender[] normalFXrenders = animalParent.GetComponentsInChildren<AnimalFXrender>();
        AnimalFXrender[] visitedFXrenders = visitingAnimalParent.GetComponentsInChildren<AnimalFXrender>();
        return normalFXrenders.Concat(visitedFXrenders).ToArray();
    }

    public EnvObject[] GetAllEnvObjects (){
		return envObjectParent.GetComponentsInChildren<EnvObject>();
	}
    #endregion
    
    #region Animal,EnvObject Span, Buy

    /// <summary>
    /// Static, so one subscriber hears invitations from every cage.
    /// </summary>
    static public event System.Action<AnimalStat> InvitedAnimal;
    public void SpawnAnimalAndStartSpawnEvent(AnimalType animaltype)
    {
        // Collected before SpawnAnimal so the list handed to the invite sequence holds only
        // animals already in the cage, not the newcomer.
        var controllers = GetAllAnimalControllers();

        AnimalInviteType inviteType;
        // A base tier of 1000 or more marks a teacher: tier 1000 goes under teacherAnimalParent,
        // tier 999 under animalParent. TeacherManager.isTeacherAnimal uses the same threshold.
        if (GameDataManager.Instance.gameData.animalBaseStatTable[animaltype].tier >= 1000)
            inviteType = AnimalInviteType.teacher;
        else
            inviteType = AnimalInviteType.normal;

        GameObject animalSpawned = SpawnAnimal(animaltype, inviteType); //참조 자리 바꾸면 안됨..
        animalSpawned.GetComponent<AnimalController>().StartInviteSequence(controllers, AnimalInviteType.normal); 

        if (InvitedAnimal != null)
            InvitedAnimal(animalSpawned.GetComponent<AnimalStat>());

        // The skip UI receives EndInvitedSequence as its callback, so skipping ends this new
        // animal's invite sequence.
        SkipUIController.instance.Open(animalSpawned.GetComponent<AnimalController>().EndInvitedSequence);
    }

    public void StartInviteGraduatedAnimalSpawnEvent(AnimalSaveData animalSaveData)
    {
        var controllers = GetAllAnimalControllers();

        GameObject animalSpawned = SpawnAnimal(animalSaveData.animalType, AnimalInviteType.graduatedAnimalInvite);
        // SpawnAnimal has already run firstInit, so assigning the saved data here makes the
        // graduated animal's saved state replace what firstInit set, and Set_InviteCondition then
        // works on that saved data.
        animalSpawned.GetComponent<AnimalStat>().data = animalSaveData;
        animalSpawned.GetComponent<AnimalStat>().Set_InviteCondition();

        var costumeSet = animalSpawned.GetComponent<CostumeSet>();
        if ( costumeSet != null )
            animalSpawned.GetComponent<CostumeSet>().SetCostumePartsByCostumePartSaveData(animalSaveData.costumeParts);

        animalSpawned.GetComponent<AnimalController>().StartInviteSequence(controllers, AnimalInviteType.graduatedAnimalInvite);

        SkipUIController.instance.Open(animalSpawned.GetComponent<AnimalController>().EndInvitedSequence);
    }

    public bool CheckHasSameInvitedAnimal(AnimalSaveData animalSaveData)
    {
        bool hasSameAnimal = false;
        AnimalStat[] visitedanimals = visitingAnimalParent.GetComponentsInChildren<AnimalStat>();

        foreach (var visitAnimal in visitedanimals)
        {
            // A visitor matches only when name, level and type are all equal; the loop does not
            // stop at the first match, and the result is true if any visitor matched.
            if (visitAnimal.data.animalName == animalSaveData.animalName &&
                visitAnimal.data.animalLevel == animalSaveData.animalLevel &&
                visitAnimal.data.animalType == animalSaveData.animalType)
            {
                hasSameAnimal = true;
            }
        }
        Debug.Log("hasSameAnimal = " + hasSameAnimal);
        return hasSameAnimal;
    }

    /// <summary>
    /// Returns how many environment objects have data.key equal to envObjectStr, for example 2 when
    /// two copies are placed and 0 when none are.
    /// </summary>
    public int CheckHasSameEnvObject(string envObjectStr)
    {
        int count = 0;
		EnvObject[] envObjects = GetAllEnvObjects();
        foreach (var envObject in envObjects)
        {
            if (envObject.data.key == envObjectStr)
            {
                count++;
            }
        }
        return count;
    }

    //========================================

    public static float GREETING_POSITION_RADIUS = 1.5f;
    public static float ANIMAL_SPAWN_RADIUS = 3.5f;
    public static float ENV_SPAWN_RADIUS = 3.5f;
    public Vector3 GetRandomGreetingPosition()
    {
        var selectIndex = greetingpositionIndex;
        greetingpositionIndex++;
        // With three positions, successive calls return index 0, 1, 2, 0 and so on.
        // GreetingPosition needs at least one entry, because an integer modulo by zero throws.
        greetingpositionIndex %= GreetingPosition.Length;

        return GreetingPosition[selectIndex].position;
	}

    public Vector3 GetRandomAnimalPoint()
    {
        // Each component of Random.insideUnitCircle lies in [-1, 1], so x and z land within 3.5
        // units of animalParent on each axis; the two reads are separate random samples, and y
        // stays at the parent's height.
        return new Vector3(animalParent.position.x + (Random.insideUnitCircle.x * ANIMAL_SPAWN_RADIUS),
                            animalParent.position.y, animalParent.position.z + (Random.insideUnitCircle.y * ANIMAL_SPAWN_RADIUS));
    }

    public GameObject SpawnAnimal (AnimalType animaltype, AnimalInviteType inviteType ){
		
		// Prefabs are looked up by enum name under the Resources folder CH, so AnimalType member
		// names must match prefab names there.
		string animalprefabpath = "CH/" + animaltype.ToString();
		animal = Resources.Load(animalprefabpath) as GameObject;

        Vector3 spawnPoint = GetRandomAnimalPoint();
		

		// Instantiated without a parent; the branches below attach it by invite type, and any
		// other invite type leaves it at the scene root, outside every count.
		GameObject animalgo = Instantiate (animal, spawnPoint, Quaternion.identity) as GameObject;
		//parent
		if ( inviteType == AnimalInviteType.graduatedAnimalInvite) {
			animalgo.transform.SetParent (visitingAnimalParent);
		} 
		else if (  inviteType == AnimalInviteType.normal)
        {
			animalgo.transform.SetParent(animalParent);
		}
        else if (inviteType == AnimalInviteType.teacher)
        {
            animalgo.transform.SetParent(teacherAnimalParent);
        }

		AnimalStat animalStat = animalgo.GetComponent<AnimalStat>();
		animalStat.firstInit (animaltype, inviteType);
        animalStat.SetSimulateMode(inviteType);

        // Touch handling is added at runtime; the prefab needs a direct child named animal, since
        // a null result from Find makes the next access throw.
        animalgo.AddComponent<AnimalTouchAction>();
		GameObject animalTouchPointGameObject = animalgo.transform.Find("animal").gameObject;
		animalTouchPointGameObject.AddComponent<CommonTouchInput>();
		animalTouchPointGameObject.AddComponent<PetObject>();

		//create planeObjetct...
		GameObject animalCommonPrefabsInstance = Resources.Load("CH/animalCommonPrefab") as GameObject;
		GameObject go = Instantiate( animalCommonPrefabsInstance , Vector3.zero , Quaternion.identity ) as GameObject;
		// SetParent keeps world position by default, so localPosition is reset to put the common
		// holder exactly at the animal's origin before AnimalFXrender receives it.
		go.transform.SetParent( animalgo.transform );
		go.transform.localPosition = Vector3.zero;
		animalgo.GetComponent<AnimalFXrender>().SetAnimalCommonObjectHolder( go.GetComponent<AnimalCommonObjectHolder>() );

		return animalgo;
	}

    public void UpdateEnvPoint()
    {
        envPoint = 0;
        // Searches the whole cage rather than envObjectParent, so an EnvObject under any child of
        // this cage also counts.
        EnvObject[] envObjects = GetComponentsInChildren<EnvObject>();
        foreach (EnvObject envObject in envObjects)
        {
            envPoint += envObject.data.envPoint;
        }
    }

    public int GetEnvObjectNum(EnvObjType type)
    {
        EnvObject[] envObjects = envObjectParent.GetComponentsInChildren<EnvObject>();
        int count = 0;
        foreach (EnvObject envObject in envObjects)
        {
            if (envObject.data.objType == type)
            {
                count++;
            }
        }
        return count;
    }

    public int GetCurrentAllowedAnimalSlot()
    {
        return availableAnimalSlotNum;
    }

    public int GetCurrentAllowedEnvSlot(EnvObjType type)
    {
        // Only harvest and landscape have slot limits here; any other type gets 0 allowed slots.
        if (type == EnvObjType.harvest)
        {
            return availableHarvestSlotNum;
        }
        else if (type == EnvObjType.landscape)
        {
            return availableLandScapeSlotNum;
        }

        return 0;
    }

    public GameObject SpawnEnvObject(string objName , Vector3 spawnPoint)
    {
        GameObject go = Instantiate(EnvObjectPrefabList.get(objName), spawnPoint, EnvObjectPrefabList.get(objName).transform.rotation) as GameObject;
        go.name = objName;
        go.transform.SetParent(envObjectParent);
        go.GetComponent<EnvObject>().InitData(objName);


        //create planeObjetct...
        GameObject envObjCommonPrefab = Resources.Load("BG/envObjCommonPrefab") as GameObject;
        GameObject envObjCommonInstance = Instantiate(envObjCommonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        envObjCommonInstance.transform.SetParent(go.transform);
        envObjCommonInstance.transform.localPosition = Vector3.zero;

        // ClosestPointOnBounds uses the collider's axis-aligned bounds: a point already inside
        // them comes back unchanged, and a point outside is pulled to the nearest box face.
        go.transform.position = groundMeshCollider.ClosestPointOnBounds(spawnPoint);
        UpdateEnvPoint();
        return go;
    }

    static public event System.Action<EnvObject> BuyEnvObjectEvent;
    /// <summary>
    /// Wraps SpawnEnvObject as a purchase: level defaults to 1, and the static BuyEnvObjectEvent
    /// then tells listeners from every cage about the new object.
    /// </summary>
    public GameObject BuyEnvObject(string objName, Vector3 spawnPoint, int level = 1)
    {
        GameObject envGameObject = SpawnEnvObject(objName, spawnPoint);
        EnvObject envObject = envGameObject.GetComponent<EnvObject>();
        envObject.level = level;
        if (envGameObject != null && BuyEnvObjectEvent != null)
        {
            BuyEnvObjectEvent(envObject);
        }
        return envGameObject;
    }

    #endregion
}
