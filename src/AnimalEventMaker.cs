/*
 * Runs one animal's timed events (love, gag and invent), their result and reward phases, and the
 * cooldown between events. Start caches sibling components and starts eventTimer, which calls
 * CloseEvent every TimeInterval; CloseEvent compares eventElapsedTime, advanced in Update, with
 * each skill's duration and either clears the event or starts a result coroutine. startEvent
 * begins an event from the animal's skill type, registers it with EventManager and asks every
 * animal under the same parent to show a tutorial. Other animals join an event through OnHoldDown
 * and OnCheckEvent, which raycast for an event collider and switch states. The result and buff
 * coroutines pay experience and scores, then ClearEvent returns the state to none and restarts the
 * cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//동물의 이벤트 정보
public class AnimalEventMaker : MonoBehaviour
{


    //연애 성공significant
    public static ScFloat loveSucessRatio = 0.6f;  // significant
    //개그 성공significant
    public static ScFloat gagSucessRatio = 1.2f; // significant
    //인벤팅 성공significant
    public static ScFloat inventSucessRatio = 0.7f; // significant

    AnimalStat animalStat;
    AnimalBaseStat animalBaseStat;
    AnimalFXrender animalFxRender;
    AnimalController animalController;
    AnimalMovement animalMovement;
    public AnimalCommonObjectHolder animalCommonObjectHolder;

    /// <summary>
    /// Cooldown countdown. Update lowers it every frame, ClearEvent resets it to remainTimeMax, and
    /// IsEventEnable requires it to be below zero.
    /// </summary>
    float remainTime;

    /// <summary>
    /// Cooldown in seconds restored by ClearEvent. It is also the gauge denominator, so remainTime
    /// 25 gives a gauge of 0.5.
    /// </summary>
    float remainTimeMax=50;
    /// <summary>
    /// Period of the CloseEvent polling in eventTimer. It also scales MakeEvent: 60 / 0.1 gives 600
    /// polling ticks per minute.
    /// </summary>
    float TimeInterval = 0.1f;

    //  이벤트 진행 시간. 각 이벤트가 시작 할 때 마다 0으로 초기화.
    float eventElapsedTime;
    //각 스킬 진행 시간
    public float skillTime_gag = 30.0f;
    /// <summary>
    /// Bounds both the love initiator and its loveTarget in CloseEvent, each on its own
    /// eventElapsedTime, which start_Love zeroes together.
    /// </summary>
    public float skillTime_love = 30.0f;
    public float skillTime_fight = 30.0f;
    /// <summary>
    /// Replaced on each start_Invent by the value AnimalMovement.ToInvent returns, so the next
    /// invent passes in the previous result.
    /// </summary>
    public float skillTime_invent = 30.0f;


    //사랑 보너스 지속 시간
    public ScFloat bufTime_love = 20.0f;


    //나의 이벤트 상태 : none으로 초기화하고 각 이벤트 별로 진행해주는 이벤트 이름으로 바꿔준다.
    public  AnimalEventState animalEventState;



    //상대 이벤트 메이커 : 연애 이벤트 시 다른 동물의 정보를 저장하기 위한 변수
    public AnimalEventMaker eventTargetAnimal;

    /// <summary>
    /// Reused buffer that SortDistances clears and refills and OnCheckEvent reads. It holds only
    /// the latest raycast's event hits.
    /// </summary>
    List<RaycastResult> hitList = new List<RaycastResult>();

    /// <summary>
    /// Vertical offset of the point that hit distances are measured from: 10 units below the
    /// animal.
    /// </summary>
    float EventColliderDownAxis = -10f;

    // Use this for initialization
    public static event Action<AnimalEventMaker> GagLaugh;
    /// <summary>
    /// Raised from CloseEvent when a gag outlasts its duration, before start_gagResult begins.
    /// </summary>
    public static event Action GagEnd;
    /// <summary>
    /// Raised from start_InventResult with the success flag, after the gift or poop appears and the
    /// face changes.
    /// </summary>
    public static event Action<AnimalEventMaker, bool> InventResult;
    /// <summary>
    /// animalBaseStat is looked up by animalStat.data.animalType, so AnimalStat must be fetched
    /// first and its data must be set by the time Start runs.
    /// </summary>
    void Start()
    {
        // Starting at zero lets the cooldown check in IsEventEnable pass after the first Update,
        // so a new animal can start an event at once.
        remainTime = 0;

        animalStat = GetComponent<AnimalStat>();
        animalFxRender = GetComponent<AnimalFXrender>();
        animalCommonObjectHolder = GetComponentInChildren<AnimalCommonObjectHolder>();


        animalBaseStat = GameDataManager.Instance.gameData.animalBaseStatTable[animalStat.data.animalType];
        animalController = GetComponent<AnimalController>();

        animalMovement = GetComponent<AnimalMovement>();
        // Begins the endless polling loop that lets timed events expire.
        StartCoroutine("eventTimer");



    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    public static event Action<AnimalEventMaker> animalEventStart;
    public static event Action animalEventTutorialEnd;

    /// <summary>
    /// Called on every animal under the starter's parent by the animal that starts an event; the
    /// starter skips itself. For love, only the animal already set to loveTarget by start_Love
    /// shows the tutorial, with the flag true. For gag or invent, every other animal shows it with
    /// the flag false.
    /// </summary>
    void StartAnimalEventTutorial(AnimalEventMaker eventStartAnimal)
    {
        if(eventStartAnimal != this)
        {


            if (eventStartAnimal.animalEventState == AnimalEventState.love && animalEventState == AnimalEventState.loveTarget)
            {
                animalCommonObjectHolder.animalEventTutorial.StartTutorial(eventStartAnimal.gameObject.transform, true);
            }
            else if (eventStartAnimal.animalEventState == AnimalEventState.gag || eventStartAnimal.animalEventState == AnimalEventState.invent)
            {


                animalCommonObjectHolder.animalEventTutorial.StartTutorial(eventStartAnimal.gameObject.transform, false);

            }



        }
        
    }

    /// <summary>
    /// Called on every cage animal from ClearEvent, and on single animals from OnCheckEvent when
    /// they join an event.
    /// </summary>
    public void EndAnimalEventTutorial()
    {
        if(animalCommonObjectHolder.animalEventTutorial == null)
        {
            // Builds a grandparent.parent.self name path for the log, so the object needs at least
            // two ancestors.
            var animalPath= gameObject.transform.parent.parent.name + "." + gameObject.transform.parent.name + "." + gameObject.name;

            Debug.LogError("animalCommonObjectHolder.animalEventTutorial is null:"+ animalPath);
            return;
        }


        animalCommonObjectHolder.animalEventTutorial.EndTutorial();
    }



    /// <summary>
    /// Polls CloseEvent every TimeInterval (0.1 s) for as long as the coroutine runs.
    /// </summary>
    IEnumerator eventTimer()
    {

        while (true)
        {
            CloseEvent();

            yield return new WaitForSeconds(TimeInterval);
        }


    }



    void Update()
    {
        // Keeps rising while the state is none; it only matters after a start or buff method
        // resets it to zero.
        eventElapsedTime += Time.deltaTime;
        remainTime -= Time.deltaTime;
    }


    public float GetEventRemainTime()
    {
        // Clamps the negative values that remainTime reaches after the cooldown, so the UI never
        // sees below zero.
        return Mathf.Max(0, remainTime);
    }
    public float GetEventRemainGuage()
    {
        return (GetEventRemainTime() / remainTimeMax);
    }

    /// <summary>
    /// True only when the cooldown has passed and the state is none. A love-skill animal also needs
    /// a free partner: selectTargetAnimal's pick is stored in eventTargetAnimal, and null means no
    /// event. Other skill types need no partner.
    /// </summary>
    public bool IsEventEnable()
    {
        bool retVal = false;
        if ((remainTime < 0.0f) && (animalEventState == AnimalEventState.none))
        {
            if (animalBaseStat.skillType == SkillType.love)
            {
                {
                    eventTargetAnimal = selectTargetAnimal();
                    if (eventTargetAnimal != null)
                    {
                        retVal = true;
                    }
                }
            }
            else
            {
                retVal = true;
            }
        }
        return retVal;
    }





    /// <summary>
    /// Two-stage draw. The sum of the weights is treated as the expected events per minute and
    /// spread over 600 ticks. The weight order then picks an index. For weights 3 and 1, sigma is
    /// 4, so each tick has a 4/600 chance. After that, rand in [0,4) below 3 returns 0 (75%),
    /// otherwise 1. It returns -1 when no event fires.
    /// </summary>
    int MakeEvent(Dictionary<AnimalEventType, float> ratio)
    {


        float sigma = 0;
        // The keys must be the enum values 0 to Count-1; the dictionary indexer throws for a
        // missing key.
        for (int i = 0; i < ratio.Count; i++)
        {
            sigma += ratio[(AnimalEventType)i];
        }



        var p = UnityEngine.Random.value;
        // sigma / 600 is the chance for this tick; a draw above it means no event.
        if (p > sigma / (60.0f / TimeInterval))
        {
            return -1;
        }

        // Rescales the draw to [0, sigma] so that each index is picked in proportion to its
        // weight.
        var rand = UnityEngine.Random.value * sigma;

        for (int i = 0; i < ratio.Count; i++)
        {
            if (rand < ratio[(AnimalEventType)i])
            {
                return i;
            }
            else
            {
                // Subtracting the passed weight moves rand into the next weight's range, e.g. 3.5
                // minus 3 leaves 0.5, which is below 1, so index 1 is returned.
                rand -= ratio[(AnimalEventType)i];
            }
        }
        // Reached when rand lands at the total, e.g. Random.value returns exactly 1.0, which makes
        // rand equal sigma.
        return ratio.Count - 1;
    }



    /// <summary>
    /// Only AnimalEventType.love starts anything. Inside it, the animal's own skill type chooses
    /// love, gag or invent; the fight branch takes no action.
    /// </summary>
    public void startEvent(AnimalEventType eventType)
    {

        if (eventType == AnimalEventType.love)
        {
            if (animalBaseStat.skillType == SkillType.love)
            {

                // Picks a fresh random partner, replacing any stored by IsEventEnable. With no
                // free animal it returns before EventManager is told anything.
                eventTargetAnimal = selectTargetAnimal();

                if (eventTargetAnimal != null)
                {
                    // Each AddEvent is paired later with removeEvent: in Try_love or the love
                    // timeout, the gag timeout, or the end of start_InventResult.
                    EventManager.Instance.AddEvent();
                    start_Love(eventTargetAnimal);
                    // Sent after start_Love so that the states are set when the tutorial checks
                    // them. Cage mates are found as components under this animal's parent, this
                    // one included.
                    AnimalEventMaker[] cageAnimals = transform.parent.GetComponentsInChildren<AnimalEventMaker>();
                    foreach (var animal in cageAnimals)
                    {
                        animal.StartAnimalEventTutorial(this);
                    }

                }
                else
                {
                    return;
                }



            }
            else if (animalBaseStat.skillType == SkillType.gag)
            {
                EventManager.Instance.AddEvent();

                start_Gag();
                AnimalEventMaker[] cageAnimals = transform.parent.GetComponentsInChildren<AnimalEventMaker>();
                foreach(var animal in cageAnimals)
                {
                    animal.StartAnimalEventTutorial(this);
                }
                

            }
            else if (animalBaseStat.skillType == SkillType.invent)
            {
                EventManager.Instance.AddEvent();

                start_Invent();
                AnimalEventMaker[] cageAnimals = transform.parent.GetComponentsInChildren<AnimalEventMaker>();
                foreach (var animal in cageAnimals)
                {
                    animal.StartAnimalEventTutorial(this);
                }

            }
        }
        else if (eventType == AnimalEventType.fight)
        {
        }
    }

    /// <summary>
    /// Zeroes both elapsed timers so that both animals time out together in CloseEvent. The
    /// initiator shows the love emoticon with a countdown. The target becomes loveTarget, shows its
    /// emoticon and turns on Trigger_M, the object OnCheckEvent on the initiator must hit to reach
    /// the love result.
    /// </summary>
    public void start_Love(AnimalEventMaker eventTargetAnimal/*상대*/)
    {




        eventElapsedTime = 0;
        eventTargetAnimal.eventElapsedTime = 0;
        Debug.Log(gameObject.name + gameObject.transform.GetSiblingIndex() +
            " love " + eventTargetAnimal.gameObject.name + eventTargetAnimal.transform.GetSiblingIndex());
        animalEventState = AnimalEventState.love; // 연애 이벤트 진행 중인지 확인 하기 위한 변수. 0~ 다른 모든 이벤트를 위한 숫자
        animalCommonObjectHolder.emoticonUI.open(Emoticon.love);
        animalCommonObjectHolder.emoticonUI.StartDisplayTimeCoroutine(skillTime_love);

        eventTargetAnimal.animalEventState = AnimalEventState.loveTarget;
        eventTargetAnimal.animalCommonObjectHolder.Trigger_M.SetActive(true);
        eventTargetAnimal.animalCommonObjectHolder.emoticonUI.open(Emoticon.loveTarget);


    }

    /// <summary>
    /// Locks the controller sequence and dragging, enters gag and turns on Trigger_L so that free
    /// animals can join as watchers through OnCheckEvent. CloseEvent ends the gag once
    /// eventElapsedTime passes skillTime_gag.
    /// </summary>
    public void start_Gag()
    {
        animalController.OnGoingSequence = true;
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
        eventElapsedTime = 0.0f;

       

        animalEventState = AnimalEventState.gag;
        animalCommonObjectHolder.Trigger_L.SetActive(true);
        // The value ToGag returns replaces the field, so the emoticon countdown, Myturn and the
        // CloseEvent timeout all use it.
        skillTime_gag = GetComponent<AnimalMovement>().ToGag(skillTime_gag);
        
        
        
        animalCommonObjectHolder.emoticonUI.open(Emoticon.gag);
        animalCommonObjectHolder.emoticonUI.StartDisplayTimeCoroutine(skillTime_gag);



        GetComponent<AnimalController>().Myturn = skillTime_gag;
    }

    /// <summary>
    /// Mirrors start_Gag for invent. The difference is Myturn, which gets 10 more than the
    /// duration: a 30 s invent gives 40.
    /// </summary>
    public void start_Invent()
    {

        animalController.OnGoingSequence = true;
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
        eventElapsedTime = 0.0f;

        


        animalEventState = AnimalEventState.invent;
        animalCommonObjectHolder.Trigger_L.SetActive(true);
        skillTime_invent = GetComponent<AnimalMovement>().ToInvent(skillTime_invent);
        
       
        animalCommonObjectHolder.emoticonUI.open(Emoticon.invent);
        animalCommonObjectHolder.emoticonUI.StartDisplayTimeCoroutine(skillTime_invent);

        animalController.Myturn = skillTime_invent + 10;
    }



    /// <summary>
    /// Started by CloseEvent when an invent times out. It rolls against inventSucessRatio (0.7, so
    /// 70%), spawns a gift or poop, raises InventResult, then pays invent score and any teacher
    /// bonus either way, plus experience only on success, before clearing.
    /// </summary>
    public IEnumerator start_InventResult()
    {

        // Leaving the invent state at once stops CloseEvent, which polls every 0.1 s, from
        // starting this coroutine again on the next tick.
        animalEventState = AnimalEventState.inventResult;
        animalCommonObjectHolder.emoticonUI.close(Emoticon.invent);



      


        //폭발 FX
        GameObject Explosion_Prefab = Resources.Load("FX/Event/Event_Invent_Explosion") as GameObject;
        GameObject Explosion_Instance = Instantiate(Explosion_Prefab, Vector3.zero, Quaternion.identity);
        // With no parent, localPosition is the world position, so the explosion appears at the
        // animal.
        Explosion_Instance.transform.localPosition = this.gameObject.transform.position;

        //성공 확률 판정,  랜덤값
        var randomPoint = UnityEngine.Random.value;
        //동물 Idle
        animalMovement.ToIdle();

        bool success=false;
        if (randomPoint <= inventSucessRatio)//긍정
        {

            success = true;
            GameObject gift_Prefab = Resources.Load("Items/giftBox") as GameObject;
            GameObject gift_Instance = Instantiate(gift_Prefab, Vector3.zero, Quaternion.identity);
            // Placed 0.3 units lower on z than the animal, with x and y unchanged.
            gift_Instance.transform.localPosition =
                new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z-0.3f );   //선물이 나타나는 좌표

            yield return new WaitForSeconds(1.50f);

            animalFxRender.faceRenderer.SetFace(FaceType.proud,true); //인벤기술의 얼굴애니메이션 기호 변경
        }
        else // 부정
        {
            success = false;
            GameObject poop_Prefab = Resources.Load("Items/poop") as GameObject;
            GameObject poop_Instance = Instantiate(poop_Prefab, Vector3.zero, Quaternion.identity);
            poop_Instance.transform.localPosition =
                  new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z-0.3f );   //똥이 나타나는 좌표

            yield return new WaitForSeconds(1.50f);

            animalFxRender.faceRenderer.SetFace(FaceType.shy, true);

        }

        if(InventResult!=null)
        {
            InventResult(this, success);
        }


        yield return new WaitForSeconds(2f);

        if (success)
        {
            // The second award is the candy score times the teacher factor: 10 with a factor of
            // 0.5 adds another 5. A factor at or below float.Epsilon skips it.
            float bonusStat = animalStat.GetCandyStatScore();

            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.inventScore, bonusStat);

            animalStat.data.inventScore += bonusStat;


            yield return new WaitForSeconds(1.00f);


            float bonusfactor = TeacherManager.instance.GetCurrentCageTeacerCandyBonusFactor(SkillType.invent,
                CageManager.instance.GetCurrentCageWithAimalGameObject(this.gameObject));

            if (bonusfactor > float.Epsilon)
            {
                bonusStat *= bonusfactor;
                animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.inventScore, bonusStat);
                animalStat.data.inventScore += bonusStat;

                yield return new WaitForSeconds(1.00f);

            }



            // Experience is paid only on success; the failure branch below gives scores alone.
            int exp = animalStat.GetEventSuccessExp(SkillType.invent, true);
            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp, exp);
            animalStat.AddAnimalExp(exp);
            yield return new WaitForSeconds(1.00f);






        }
        else
        {
            float bonusStat = animalStat.GetCandyStatScore();

            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.inventScore, bonusStat);

            animalStat.data.inventScore += bonusStat;


            yield return new WaitForSeconds(1.00f);


            float bonusfactor = TeacherManager.instance.GetCurrentCageTeacerCandyBonusFactor(SkillType.invent,
                CageManager.instance.GetCurrentCageWithAimalGameObject(this.gameObject));

            if (bonusfactor > float.Epsilon)
            {
                bonusStat *= bonusfactor;
                animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.inventScore, bonusStat);
                animalStat.data.inventScore += bonusStat;

                yield return new WaitForSeconds(1.00f);

            }
        }


        //턴 정지 해제.
        animalController.Myturn = 0;
        // Balances the AddEvent from startEvent; ClearEvent then returns the state to none and
        // restarts the cooldown.
        EventManager.Instance.removeEvent();
        this.ClearEvent();
    }

    /// <summary>
    /// The love reward phase. Experience from GetEventSuccessExp(love, self) is split into 10
    /// payments spread over bufTime_love, so 20 s gives one every 2 s. An experience of 93 gives
    /// RoundToInt(9.3) = 9 per payment and 90 in all. Only when self is true is love score added,
    /// with any teacher bonus.
    /// </summary>
    public IEnumerator start_loveBuff(bool self)
    {


        // CloseEvent has no branch for loveBuf, and selectTargetAnimal and OnCheckEvent accept
        // only animals in none, so this coroutine alone ends the state.
        animalEventState = AnimalEventState.loveBuf;
        animalFxRender.faceRenderer.SetFace(FaceType.love, true);

        eventElapsedTime = 0;

        var effectTimes = 10;
        var waitSeconds = bufTime_love.value / effectTimes;


        var oneTimeRewardAmount = Mathf.RoundToInt(this.animalStat.GetEventSuccessExp(SkillType.love, self) / (float)effectTimes);
        animalCommonObjectHolder.emoticonUI.closeEventEmoticon();
        for (var i=0; i<effectTimes; ++i)
        {

            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp, oneTimeRewardAmount);
            animalStat.AddAnimalExp(oneTimeRewardAmount);

            yield return new WaitForSeconds(waitSeconds);

        }



        if(self)
        {

            float bonusStat = animalStat.GetCandyStatScore();

            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.dateScore, bonusStat);

            animalStat.data.loveScore += bonusStat;


            yield return new WaitForSeconds(1.00f);


            float bonusfactor = TeacherManager.instance.GetCurrentCageTeacerCandyBonusFactor(SkillType.love,
                CageManager.instance.GetCurrentCageWithAimalGameObject(this.gameObject));

            if (bonusfactor > float.Epsilon)
            {
                bonusStat *= bonusfactor;
                animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.dateScore, bonusStat);
                animalStat.data.loveScore += bonusStat;

                yield return new WaitForSeconds(1.00f);
            }
        }


        this.ClearEvent();



    }

    /// <summary>
    /// Shows a sad face and plays the sad sound, then waits effectTimes as seconds (14) before
    /// stopping looping sound. It always ends by adding love score and any teacher bonus, then
    /// clears.
    /// </summary>
    public IEnumerator start_SadBuff()
    {
        animalEventState = AnimalEventState.sad;
        animalFxRender.faceRenderer.SetFace(FaceType.sad, true);
        SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Sad, animalStat.baseStat.voicetype);
        

        eventElapsedTime = 0;

        var effectTimes = 14;

        yield return new WaitForSeconds(effectTimes);

        SoundManager.instance.StopLoopingFx();

        {

            float bonusStat = animalStat.GetCandyStatScore();

            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.dateScore, bonusStat);

            animalStat.data.loveScore += bonusStat;


            yield return new WaitForSeconds(1.00f);


            float bonusfactor = TeacherManager.instance.GetCurrentCageTeacerCandyBonusFactor(SkillType.love,
                CageManager.instance.GetCurrentCageWithAimalGameObject(this.gameObject));

            if (bonusfactor > float.Epsilon)
            {
                bonusStat *= bonusfactor;
                animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.dateScore, bonusStat);
                animalStat.data.loveScore += bonusStat;

                yield return new WaitForSeconds(1.00f);
            }
        }
        this.ClearEvent();

    }

    /// <summary>
    /// Pays GetEventSuccessExp(gag, false) in three payments one second apart, with no score. An
    /// experience of 10 gives RoundToInt(3.33) = 3 each, 9 in all.
    /// </summary>
    public IEnumerator start_gagBuff()
    {
        animalEventState = AnimalEventState.gagBuf;
        animalFxRender.faceRenderer.SetFace(FaceType.laugh, true);

        eventElapsedTime = 0;

        var effectTimes = 3;

        var oneTimeRewardAmount = Mathf.RoundToInt(this.animalStat.GetEventSuccessExp(SkillType.gag, false) / (float)effectTimes);
        for (var i = 0; i < effectTimes; ++i)
        {

            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp, oneTimeRewardAmount);
            animalStat.AddAnimalExp(oneTimeRewardAmount);

            yield return new WaitForSeconds(1.00f);
        }
        this.ClearEvent();

    }

    /// <summary>
    /// Started by CloseEvent when a gag times out. The performer pays GetEventSuccessExp(gag, true)
    /// in three payments, then adds gag score and any teacher bonus, then clears.
    /// </summary>
    public IEnumerator start_gagResult()
    {

        // Leaving the gag state at once keeps CloseEvent's gag branch from firing on the next poll
        // and starting a second result.
        animalEventState = AnimalEventState.gagBuf;
        animalFxRender.faceRenderer.SetFace(FaceType.laugh, true);

        animalMovement.ToIdle();

        // Holds the controller turn for 4 while the laugh plays out.
        animalController.Myturn = 4;    // 기본 공격시간 + (웃는 시간(이펙트 약 2초, 얼굴 유지 약 3초) / 1.5)턴

        eventElapsedTime = 0;

        var effectTimes = 3;

        var oneTimeRewardAmount = Mathf.RoundToInt(this.animalStat.GetEventSuccessExp(SkillType.gag, true) / (float)effectTimes);
        for (var i = 0; i < effectTimes; ++i)
        {

            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp, oneTimeRewardAmount);
            animalStat.AddAnimalExp(oneTimeRewardAmount);

            yield return new WaitForSeconds(1.00f);
        }

        {

            float bonusStat = animalStat.GetCandyStatScore();

            animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.gagScore, bonusStat);

            animalStat.data.gagScore += bonusStat;


            yield return new WaitForSeconds(1.00f);


            float bonusfactor = TeacherManager.instance.GetCurrentCageTeacerCandyBonusFactor(SkillType.gag,
                CageManager.instance.GetCurrentCageWithAimalGameObject(this.gameObject));

            if (bonusfactor > float.Epsilon)
            {
                bonusStat *= bonusfactor;
                animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.gagScore, bonusStat);
                animalStat.data.gagScore += bonusStat;

                yield return new WaitForSeconds(1.00f);
            }
        }
        this.ClearEvent();
    }

    /// <summary>
    /// The ray starts 100 units below the animal and runs 200 units up, so it covers event
    /// colliders within 100 units above or below. Hits are kept only on the animalEvent layer and
    /// sorted by distance from a point 10 units below the animal; the nearest decides which of
    /// three cases applies.
    /// </summary>
    public void OnCheckEvent()
    {
        //동물 아래에서 위로 레이를 쏴서 이벤트 중인 동물을 찾는다.
        var rayOrigin = new Vector3(transform.position.x, transform.position.y - 100.0f, transform.position.z);
        var eventOrigin = new Vector3(transform.position.x, transform.position.y + EventColliderDownAxis, transform.position.z);
        RaycastHit[] hits = Physics.RaycastAll(rayOrigin, Vector3.up, 200.0f);
        SortDistances(hits, eventOrigin);

        if (hitList.Count > 0)
        {
            // Finds the AnimalEventMaker that owns the hit collider by searching up from the
            // collider's object.
            var otherAnimal = hitList[0].collider.gameObject.GetComponentInParent<AnimalEventMaker>();

            if (otherAnimal.animalEventState == AnimalEventState.loveTarget)
            {
                // Only the initiator paired with this exact target proceeds. Both enter
                // loveResult, which CloseEvent ignores, so the love timeout stops and the outcome
                // goes on in AnimalController.EventAction_Talk.
                if (animalEventState == AnimalEventState.love && otherAnimal == eventTargetAnimal)
                {
                    otherAnimal.EndAnimalEventTutorial();
                    eventTargetAnimal.animalCommonObjectHolder.Trigger_M.SetActive(false);
                    animalEventState = AnimalEventState.loveResult;
                    eventTargetAnimal.animalEventState = AnimalEventState.loveResult;
                    StartCoroutine(GetComponent<AnimalController>().EventAction_Talk(otherAnimal.gameObject));
                }
            }
            else if (otherAnimal.animalEventState == AnimalEventState.gag && animalEventState == AnimalEventState.none)
            {
                // Only an animal in none can watch. It stores the performer as its target and
                // locks dragging while AnimalController.EventAction_WatchGag runs.
                EndAnimalEventTutorial();
                eventTargetAnimal = otherAnimal;
                animalEventState = AnimalEventState.gagWatching;
                gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
                StartCoroutine(GetComponent<AnimalController>().EventAction_WatchGag(otherAnimal.gameObject));
            }
            else if (otherAnimal.animalEventState == AnimalEventState.invent && animalEventState == AnimalEventState.none)
            {
                // Same joining rule as the gag watcher, leading to EventAction_WatchInvent.
                EndAnimalEventTutorial();
                eventTargetAnimal = otherAnimal;
                animalEventState = AnimalEventState.inventWatching;
                gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
                StartCoroutine(GetComponent<AnimalController>().EventAction_WatchInvent(otherAnimal.gameObject));
            }
        }
    }

    /// <summary>
    /// Calls removeEvent before rolling, whatever the result. Success comes with a chance of
    /// loveSucessRatio (0.6, so 60%). Success or fail FX appears halfway between the two animals.
    /// It leaves the state unchanged and only returns the outcome.
    /// </summary>
    public bool Try_love(GameObject otherAnimal)
    {
        //목표 :  연애 성공 확률에 의한
        var randomPoint = UnityEngine.Random.value;
        EventManager.Instance.removeEvent();
        if (randomPoint <= loveSucessRatio)//긍정
        {
            Debug.Log("연애 성공");
            //팝업  
            GameObject Success_Prefab = Resources.Load("FX/Event/Event_LoveSuccess") as GameObject;
            GameObject Success_Instance = Instantiate(Success_Prefab, Vector3.zero, Quaternion.identity);
            Success_Instance.transform.localPosition = Vector3.Lerp(transform.position, otherAnimal.transform.position, 0.5f);

           return true;
        }
        else //부정
        {
            Debug.Log("연애실패");
            GameObject Fail_Prefab = Resources.Load("FX/Event/Event_LoveFail") as GameObject;
            GameObject Fail_Instance = Instantiate(Fail_Prefab, Vector3.zero, Quaternion.identity);
            Fail_Instance.transform.localPosition=Vector3.Lerp(transform.position,otherAnimal.transform.position, 0.5f);

            return false;

        }
    }



    //지속시간이 지난 후 처리

    void CloseEvent()
    {
        // States without a branch (results, buffs, watching, sad) are left to their own coroutines
        // to clear.
        if (animalEventState == AnimalEventState.none)
            return;

        if (animalEventState == AnimalEventState.love)
        {

            if (eventElapsedTime > skillTime_love)
            {

                // Only the initiator's AddEvent was made, so only this branch calls removeEvent;
                // the loveTarget branch below just clears.
                EventManager.Instance.removeEvent();

                this.ClearEvent();

            }
        }
        else if (animalEventState == AnimalEventState.loveTarget)
        {
            // Each love animal times out on its own timer; clearing one does not touch the other's
            // state.
            if (eventElapsedTime > skillTime_love)
            {

                this.ClearEvent();

            }
        }
        else if (animalEventState == AnimalEventState.gag)
        {
            if (eventElapsedTime > skillTime_gag)
            {

                // Listeners hear the gag end before the event is removed and the result starts.
                if(GagEnd != null)
                {
                    GagEnd();
                }


                EventManager.Instance.removeEvent();
                animalCommonObjectHolder.emoticonUI.closeEventEmoticon();

                StartCoroutine(start_gagResult());

            }
        }
        else if (animalEventState == AnimalEventState.invent)
        {
            if (eventElapsedTime > skillTime_invent)
            {
                // No removeEvent here; start_InventResult calls it when its rewards are done.
                StartCoroutine(start_InventResult());
            }
        }
    }


    /// <summary>
    /// Resets only this animal. The state goes to none, the cooldown to remainTimeMax (50 s) and
    /// the target to null. It unlocks dragging, closes the emoticon, turns off all three triggers,
    /// clears the face, ends the controller sequence and ends the tutorial on every animal under
    /// the same parent.
    /// </summary>
    public void ClearEvent()
    {
        remainTime = this.remainTimeMax;
        eventElapsedTime = 0;
        animalEventState = AnimalEventState.none;
        eventTargetAnimal = null;
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = false;

        animalCommonObjectHolder.emoticonUI.closeEventEmoticon();
        animalCommonObjectHolder.Trigger_L.SetActive(false);
        animalCommonObjectHolder.Trigger_S.SetActive(false);
        animalCommonObjectHolder.Trigger_M.SetActive(false);




        animalFxRender.faceRenderer.clearFace();
        animalController.SetOnGoingSequecne(false);

 
        AnimalEventMaker[] cageAnimals = transform.parent.GetComponentsInChildren<AnimalEventMaker>();
        foreach (var animal in cageAnimals)
        {
           animal.EndAnimalEventTutorial();
        }

    }







    /// <summary>
    /// Candidates come from CageManager's current cage, not from this animal's parent, and must be
    /// in none and not this animal. Range with int bounds excludes the maximum, so the index runs
    /// from 0 to Count-1. It returns null with no candidate.
    /// </summary>
    private AnimalEventMaker selectTargetAnimal()
    {
        var cageAnimalEventMakers = CageManager.instance.GetCurrentCageAnimalEventMakers();
        List<AnimalEventMaker> animalEventMakers = new List<AnimalEventMaker>();
        foreach (var x in cageAnimalEventMakers)
        {
            if ((x.animalEventState == AnimalEventState.none) && (x != this))
            {
                animalEventMakers.Add(x);
            }
        }
        if (animalEventMakers.Count == 0)
        {
            return null;
        }
        return animalEventMakers[UnityEngine.Random.Range(0, animalEventMakers.Count)];
    }



    /// <summary>
    /// Rebuilds hitList with only animalEvent-layer hits, sorted nearest first by
    /// RaycastResult.CompareTo. If that layer name does not exist, NameToLayer gives -1 and the
    /// list stays empty.
    /// </summary>
    void SortDistances(RaycastHit[] hits, Vector3 originPosition)
    {
        hitList.Clear();
        var animalEventLayer = LayerMask.NameToLayer("animalEvent");
        foreach (var hit in hits)
        {
            if (hit.collider.gameObject.layer != animalEventLayer)
            {
                continue;
            }
            hitList.Add(new RaycastResult(hit, originPosition));
        }
        hitList.Sort();
    }


    /// <summary>
    /// Calls MakeEvent 10,000 times with the base stat's weights, counting no-event results and
    /// picks of index 0 and 1. It logs them with a per-minute rate taken against the constant
    /// 1666.6666.
    /// </summary>
    private void TestEventMaker()
    {
        int n = 0;
        int n0 = 0;
        int n1 = 0;

        for (int i = 0; i < 10000; i++)
        {
            var k = MakeEvent(this.animalBaseStat.ratio);
            if (k == -1)
            {
                n++;
            }
            else if (k == 0)
            {
                n0++;
            }
            else if (k == 1)
            {
                n1++;
            }
        }
        Debug.Log(1666.6666f + "분동안 " + (10000 - n) + "번의 이벤트가 실행." +
            "분당 평균" + ((10000 - n) / 1666.6666f) + "회의 이벤트 진행");


        Debug.Log("event0:" + n0);
        Debug.Log("event1:" + n1);




    }

    /// <summary>
    /// Hold input goes straight to the raycast check for an event to join.
    /// </summary>
    public void OnHoldDown()
    {
        OnCheckEvent();
    }


    /// <summary>
    /// Sends this animal to every GagLaugh subscriber; with none subscribed, nothing happens.
    /// </summary>
    public void OnGagAnimationEvent()
    {
        if(GagLaugh != null)
        {
            GagLaugh(this);
        }
    }


    #region raycastHit compare
    /// <summary>
    /// One filtered hit with its distance to the measuring point; CompareTo orders by that distance
    /// ascending for List.Sort.
    /// </summary>
    public class RaycastResult : IComparable<RaycastResult>
    {

        public float distance;
        public Collider collider;
        public Vector2 textureCoord;

        public RaycastResult(RaycastHit hit, Vector3 originPosition)
        {
            // Distance is taken to the collider's bounds center, not the hit point, so the order
            // reflects where each collider sits.
            this.distance = Vector3.Distance(originPosition, hit.collider.bounds.center);
            this.collider = hit.collider;
            this.textureCoord = hit.textureCoord;
        }

        public int CompareTo(RaycastResult other)
        {
            return distance.CompareTo(other.distance);
        }
    }
    #endregion
}
