/*
 * Drives one animal's behaviour: idle wandering, touch and feeding responses, gifts and letters,
 * dance time, level-ups, paired social events and invite or farewell scenes. Two pieces of state
 * coordinate everything: Myturn is a countdown in seconds that Update lowers each frame, and when
 * it drops below float.Epsilon DesideNextState picks the next idle or move. OnGoingSequence marks
 * a scripted coroutine as running; several touch handlers refuse to start while it is set, and
 * some sequences wait for it to clear. Each sequence sets Myturn high to hold off wandering, locks
 * dragging and hides emoticons as needed, then restores them and resets Myturn to 0.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using UnityEngine.Events;

/// <summary>
/// Unity adds these three components when this one is attached; AnimalEventMaker is fetched in
/// Awake but is not among them.
/// </summary>
[RequireComponent(typeof(AnimalMovement), typeof(AnimalStat), typeof(AnimalFXrender))]
public class AnimalController : MonoBehaviour
{
    /// <summary>
    /// These events are static, so a subscriber hears the raise from every animal and receives that
    /// animal's AnimalStat as the argument.
    /// </summary>
    public static event Action<AnimalStat> EatActivitiesCandyEvent;
    public static event Action<AnimalStat> AnimalSimpleTouchEvent;
    public static event Action<AnimalStat, string> GetGiftEvent;
    public static event Action<AnimalStat> GetLetterEvent;
    /// <summary>
    /// Weights for the idle-or-move roll in DesideNextState; they are compared against a single
    /// roll over their sum.
    /// </summary>
    public int idleRatio = 20;
    public int moveRatio = 20;
    /// <summary>
    /// Chance, from 0 to 1, that an idle chosen for a teacher animal plays ToIdle2 instead of
    /// ToIdle.
    /// </summary>
    static float TEACHER_IDLE2_RATIO = 0.1f;
    static ScInt HUNGRY_UNHAPPY_TIME = 20;
    /// <summary>
    /// Animal experience added when a letter is given in GiveLetterSequence; the same value is
    /// shown as the reward.
    /// </summary>
    static ScInt GET_LETTER_BONUS_HAPPINESS = 60;
    AnimalMovement animalMovement;
    AnimalStat animalStat;
    AnimalFXrender animalFxrender;
    AnimalEventMaker animalEventMaker;
    /// <summary>
    /// Guest animals from the last invite, kept so EndInvitedSequence can restore them after the
    /// invite coroutine is stopped.
    /// </summary>
    AnimalController[] animalsToCleanUp;
    /// <summary>
    /// Handle of the running invite coroutine, needed by StopCoroutine in EndInvitedSequence.
    /// </summary>
    Coroutine coroutineBeStoped;
    [HideInInspector]
    public float Myturn =  0f;
    /// <summary>
    /// Set while a scripted sequence runs; the level-up, eat, gift and dance-start paths check it
    /// before starting.
    /// </summary>
    public bool OnGoingSequence = false;
    /// <summary>
    /// True between StartSnackWait and EndSnackWait; it sends OnTouchedEat down the snack branch
    /// instead of the meal branch.
    /// </summary>
    bool OnSnackWait = false;
    bool OnListenMusic = false;
    /// <summary>
    /// Defaults to DateTime.MinValue, so the first touch always passes the 0.3 second debounce in
    /// OnSimpleTouch.
    /// </summary>
    DateTime lastClickedTime;
    /// <summary>
    /// Holds the current gift coroutine so a new gift can stop the previous one before starting.
    /// </summary>
    IEnumerator giftSequeceCoroutine;
    float time = 0;

    enum EventPhase_Talk
    {
        end = 0,
        talk1 = 1,
        talk2 = 2,
        talk3 = 3,
        result = 4,
    }

	// Use this for initialization

    void Awake()
	{
		// Component references are cached here; Awake runs before OnEnable and Start, so the
		// handlers below can use them.
		animalMovement = GetComponent<AnimalMovement>();
        animalStat = GetComponent<AnimalStat>();
		animalFxrender = GetComponent<AnimalFXrender>();
		animalEventMaker = GetComponent<AnimalEventMaker>();
	}

	void Start ()
    {
	}
    /// <summary>
    /// Used by sequences, including ones on other animals, to clear the flag at their end.
    /// </summary>
    public void SetOnGoingSequecne(bool on)
    {
        OnGoingSequence = on;
    }
	
    /// <summary>
    /// Both handlers are on static events, so they are added here and removed in OnDisable to keep
    /// a disabled or destroyed animal from being called.
    /// </summary>
    void OnEnable()
    {
        Cage.BuyEnvObjectEvent += CheckFavoriteEnvObject;
         // Closing the item selector ends any pending snack wait through EndSnackWait.
         ItemSelectDropUIController.itemSelectDropUIClosed += EndSnackWait;
    }
    void OnDisable()
    {
        Cage.BuyEnvObjectEvent -= CheckFavoriteEnvObject;
        ItemSelectDropUIController.itemSelectDropUIClosed -= EndSnackWait;
    }
    /// <summary>
    /// Called when any cage buys an object; the grandparent comparison limits it to objects under
    /// the same grandparent transform as this animal.
    /// </summary>
    public void CheckFavoriteEnvObject(EnvObject envObject)
    {
        if(envObject.transform.parent.parent == transform.parent.parent)
        {
        // Each favourite slot whose key matches and is not yet recorded starts its own sequence,
        // then is recorded so it fires only once; if two slots hold the same key, both fire.
        for(int i =0; i< animalStat.baseStat.envObject.Length;i++)
        {
            if(animalStat.baseStat.envObject[i] == envObject.data.key &&  !animalStat.data.animalRecord.gotfavorateEnvObject[i])
            {
                IEnumerator sequence = GotFavoriteEnvObjectSequence(envObject);
                StartCoroutine(sequence);
                animalStat.data.animalRecord.gotfavorateEnvObject[i] =true;
            }
        }
        }
    }
    /// <summary>
    /// Records every favourite slot that CheckCondition already reports as owned, with no sequence
    /// or reward; it only sets flags to true and never clears them.
    /// </summary>
    public void CheckFavoriteEnvObject()
    {
        for(int i =0; i< animalStat.baseStat.envObject.Length;i++)
        {
            if(CheckCondition.Check(CheckType.gotEnvObject,animalStat.baseStat.envObject[i],string.Empty))
            {
                animalStat.data.animalRecord.gotfavorateEnvObject[i] =true;
            }
        }
    }
    /// <summary>
    /// Waits up to 10 seconds for another sequence to finish, then runs regardless: it walks to the
    /// object, shows the quest effect, adds favourite-object experience and pops four times.
    /// </summary>
    public IEnumerator GotFavoriteEnvObjectSequence(EnvObject envObject)
    {
        float waitTime = 0f;
        // Time.deltaTime accumulates per frame; if the flag is still set after 10 seconds, the log
        // records it and the sequence takes over anyway.
        while(waitTime < 10f && OnGoingSequence)
        {
            waitTime += Time.deltaTime;
            yield return null;
        }
        if(OnGoingSequence)
        {
             Debug.Log(waitTime + " Second Waited and Stop QuestSuccess");
        }
        else
        {
             Debug.Log(waitTime + "Second Waited and Start  QuestSuccess ");
        }
        OnGoingSequence = true;

        SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Happy, this.animalStat.baseStat.voicetype);
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
        animalFxrender.animalCommonObjectHolder.emoticonUI.HideUI(true);
        animalFxrender.faceRenderer.SetFace(FaceType.love,true);
        Myturn = 20f;
        animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetText("gotFavoriteEnvObject",TextHelper.GetText(envObject.data.key)));
        // The target x is 80 percent of the way to the object, for example from x 0 toward an
        // object at x 5 gives x 4; z is 0.2 less than the object's.
        Vector3 destPositon = new Vector3(Mathf.Lerp(transform.position.x,envObject.transform.position.x,0.8f), envObject.transform.position.y, envObject.transform.position.z-0.2f);

        // The value returned by the move call is used as the wait before the effects play.
        waitTime = animalMovement.ToMovePositionSpeed(destPositon,false,1.7f);
        yield return new WaitForSeconds(waitTime);
         
        animalFxrender.animalCommonObjectHolder.RenderFx_top("QuestSucces");
        // The same point value is both added and rendered, so the display matches the experience
        // gained.
        animalStat.AddAnimalExp(animalStat.GetFavoriteEnvObjectPoint());
        animalFxrender.RenderAnimalExpPoint(animalStat.GetFavoriteEnvObjectPoint());

        // Four pops at 0.6 seconds each last 2.4 seconds before the 2 second idle.
        for(int i =0; i<4; i++)
        {
            animalMovement.ToPop();
            yield return new WaitForSeconds(0.6f);

        }
        animalMovement.ToIdle();
        yield return new WaitForSeconds(2f);
        animalEventMaker.animalCommonObjectHolder.emoticonUI.HideUI(false);
        animalFxrender.faceRenderer.clearFace();
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = false;
        SetOnGoingSequecne(false);

        animalFxrender.faceRenderer.clearFace();
        Myturn = 0f;

    }
    /// <summary>
    /// Called on each beat; only animals in listening mode react, with a pop on 80 percent of beats
    /// and the rhythm animation on the rest.
    /// </summary>
    public void OnDanceBit()
    {
        //Randomly Dance
        
        if(OnListenMusic)
        {   float temp = UnityEngine.Random.Range(0f,1f);
            if(temp< 0.8f)
            {
                animalMovement.ToPop();
            }
            else
            {
                animalMovement.ToRhythm();
            }
        }
    }
    /// <summary>
    /// Clears any event and stops every coroutine started on this component, including buff
    /// coroutines this component started for other animals, before entering listening mode.
    /// </summary>
    public void StartDanceTime()
    {
        animalEventMaker.ClearEvent();
        StopAllCoroutines();
        StartCoroutine(ListenMusic());
    }
    /// <summary>
    /// Runs only when no sequence or listening is active; it sets both flags, and Myturn 100 keeps
    /// the animal from wandering for the dance.
    /// </summary>
    IEnumerator ListenMusic()
    {
        if(!OnGoingSequence && !OnListenMusic)
        {
            OnGoingSequence = true;
            OnListenMusic =true;

            animalMovement.ToIdle();
            Myturn = 100f;

            // A random 0 to 2 second delay staggers when animals show the question mark.
            float waitTime = UnityEngine.Random.Range(0f,2f);
            yield return new WaitForSeconds(waitTime);

            animalFxrender.animalCommonObjectHolder.emoticonUI.open(Emoticon.question,2f);
            yield return new WaitForSeconds(2f);
            animalFxrender.animalCommonObjectHolder.emoticonUI.HideUI(true);
            animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);
        }
    }
    public void EndDanceTime()
    {
        // Started by name, so StopCoroutine with the same string can stop it.
        StartCoroutine("EndDanceTimeSequece");
    }
    /// <summary>
    /// Plays three happy hops, grants the dance bonus, then clears listening state, the sequence
    /// flag and Myturn.
    /// </summary>
    IEnumerator EndDanceTimeSequece()
    {
        animalFxrender.faceRenderer.clearFace();
        yield return new WaitForSeconds(0.1f);
        animalFxrender.faceRenderer.SetFace(FaceType.love,true);

            for(int i =0;i<3;i++)
            {
                animalMovement.ToHappy();
                yield return new WaitForSeconds(1f);
            }
            // The bonus is floored to an int, so a bonusPoint of 12.7 adds and displays 12.
            animalStat.AddAnimalExp(Mathf.FloorToInt(DanceTimeManager.instance.bonusPoint));
            animalFxrender.animalCommonObjectHolder.worldRewardUI.renderRewardBigSize(RewardSpriteType.animalExp, Mathf.FloorToInt(DanceTimeManager.instance.bonusPoint));
            yield return new WaitForSeconds(2f);

        Myturn = 0f;
        SetOnGoingSequecne(false);
        OnListenMusic = false;
        animalFxrender.faceRenderer.clearFace();
        animalFxrender.animalCommonObjectHolder.emoticonUI.HideUI(false);
    }

	/// <summary>
	/// A level-up that arrives while another sequence runs is not started here.
	/// </summary>
	public void LevelUp()
	{
        if(!OnGoingSequence)
        {
            IEnumerator sequence = LevelUpSequence();
            StartCoroutine(sequence);
        }
        else
        {
            
        }
	}
    /// <summary>
    /// Applies the level-up, then shows the per-level gain of weight, gag, date and invent scores
    /// 0.4 seconds apart before granting user experience.
    /// </summary>
    public IEnumerator LevelUpSequence()
    {
        OnGoingSequence = true;
        SoundManager.instance.PlayFx("fx_levelup");
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
        animalEventMaker.animalCommonObjectHolder.emoticonUI.close(Emoticon.levelup);
        animalEventMaker.animalCommonObjectHolder.emoticonUI.HideUI(true);
        Myturn = 20f;
        animalMovement.ToIdle();
        // animalStat.LevelUp runs before the rewards, so the data.animalLevel read below is the
        // new level.
        animalStat.LevelUp();
        animalFxrender.animalCommonObjectHolder.namePlateUI.UpdateInfo();
        Instantiate(animalFxrender.animalCommonObjectHolder.animalFxList.get("levelUp"),transform.position,Quaternion.identity);
        
          yield return new WaitForSeconds(1.4f);
        
        for(int i = 0;i<5;i++)
        {
            animalMovement.ToTalk();
             yield return new WaitForSeconds(0.5f);
        }
        animalMovement.ToIdle();
        animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.weight,animalStat.calcScorePerLevel(GameDataManager.Instance.gameData.animalBaseStatTable[animalStat.data.animalType].weight,(int)animalStat.data.animalLevel));
        yield return new WaitForSeconds(0.4f);
        animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.gagScore,animalStat.calcScorePerLevel(GameDataManager.Instance.gameData.animalBaseStatTable[animalStat.data.animalType].gagScore,(int)animalStat.data.animalLevel));
        yield return new WaitForSeconds(0.4f);
        // The date score reward is computed from the base table's loveScore.
        animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.dateScore,animalStat.calcScorePerLevel(GameDataManager.Instance.gameData.animalBaseStatTable[animalStat.data.animalType].loveScore,(int)animalStat.data.animalLevel));
        yield return new WaitForSeconds(0.4f);
        animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.inventScore,animalStat.calcScorePerLevel(GameDataManager.Instance.gameData.animalBaseStatTable[animalStat.data.animalType].inventScore,(int)animalStat.data.animalLevel));
        yield return new WaitForSeconds(0.4f);
        animalEventMaker.animalCommonObjectHolder.emoticonUI.HideUI(false);
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = false;
        RewardDropUIController.instance.RenderResourceDrop(ResourceType.userExp, animalStat.GetLevelUpSuccessUserEXP(), animalFxrender.transform_fx_top.position, 0.5f);

        SetOnGoingSequecne(false);
        Myturn = 0f;
    }
    /// <summary>
    /// Starts the quest-success sequence without checking OnGoingSequence; the sequence does its
    /// own waiting.
    /// </summary>
    public void AnimalQuestSuccess()
	{
            IEnumerator sequence = AnimalQuestSuccessSequence();
            StartCoroutine(sequence);
       
    }
    /// <summary>
    /// Waits up to 10 seconds for any running sequence to end, logging an error and continuing if
    /// it has not, then plays five talks 0.6 seconds apart.
    /// </summary>
    public IEnumerator AnimalQuestSuccessSequence()
    {
        float waitTime = 0f;
        while(waitTime < 10f && OnGoingSequence)
        {
            waitTime += Time.deltaTime;
            yield return null;
        }
        if(OnGoingSequence)
        {
             Debug.LogError(waitTime +"senconds waited And has still OnGoingSequence. Finish QuestSuccess process");
        }
        else
        {
             Debug.Log(waitTime + " senconds waited And Start  QuestSuccess Process");
        }
        OnGoingSequence = true;
       
        SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Happy, this.animalStat.baseStat.voicetype);
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
        animalEventMaker.animalCommonObjectHolder.emoticonUI.HideUI(true);
        animalFxrender.faceRenderer.SetFace(FaceType.love,true);
        Myturn = 20f;
        animalMovement.ToIdle();
        animalFxrender.animalCommonObjectHolder.RenderFx_top("QuestSucces");


        for(int i = 0;i<5;i++)
        {
            animalMovement.ToTalk();
             yield return new WaitForSeconds(0.6f);
        }

        animalMovement.ToIdle();
         animalEventMaker.animalCommonObjectHolder.emoticonUI.HideUI(false);
        animalFxrender.faceRenderer.clearFace();
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = false;
        // The flag is cleared before the laugh face is set, and Myturn is reset to 0 so wandering
        // resumes on the next frame.
        SetOnGoingSequecne(false);

        animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);
        Myturn = 0f;

    }

    
    /// <summary>
    /// Begins petting only when petting is allowed and no event is active; Myturn 2 pauses
    /// wandering briefly.
    /// </summary>
    public void PetStart()
    {
        if(animalStat.IsPetEnable())
        {
            if(animalEventMaker.animalEventState == AnimalEventState.none)
            {
                Myturn = 2f;
                animalMovement.ToPetStart();
            }
        }
    }
    
    /// <summary>
    /// Unlike PetStart, this does not check the event state.
    /// </summary>
    public void PetJump()
    {
        if(animalStat.IsPetEnable())
        {
            SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Happy, this.animalStat.baseStat.voicetype);
            Myturn = 2f;
            animalMovement.ToPop(); 
        }
    }
    /// <summary>
    /// Rewards only when animalStat.PetSuccess returns true; Myturn takes the pop duration so
    /// wandering resumes right after the pop.
    /// </summary>
    public void PetSuccess()
    {
        if(animalStat.PetSuccess())
        {
            SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Happy, this.animalStat.baseStat.voicetype);

            Myturn = animalMovement.ToPop(); 
            animalFxrender.renderUI(TouchMode.pet);

            // The last argument, 0, is passed as the delay for the user experience drop.
            RewardDropUIController.instance.RenderResourceDrop(ResourceType.userExp, animalStat.GetPetSuccessPoint(), animalFxrender.transform_fx_top.position, 0f);
        }
    }
    
	/// <summary>
	/// A touch first grants debounced experience, then may start a quest or show dialogue, and
	/// finally pops the animal; several dialogue branches return early and skip the pop.
	/// </summary>
	public void OnSimpleTouch()
	{   
        //On Touched with Finger
        if((DateTime.Now - lastClickedTime).TotalSeconds > 0.3)
        {
           lastClickedTime = DateTime.Now;
           int expPoint = animalStat.GetSimpleTouchExp();
           animalStat.AddAnimalExp(expPoint);
           animalFxrender.RenderAnimalExpPoint(expPoint);

          // The same experience amount is added to the dance happy points.
          DanceTimeManager.instance.AddHappyPoint(expPoint);
           if(AnimalSimpleTouchEvent !=null)
           {
               AnimalSimpleTouchEvent(animalStat);
           }
        }

        // The dialogue part runs only when TryInteraction returns true; teacher animals skip the
        // quest and mood branches.
        if(animalStat.TryInteraction())
        {
            if(animalStat.animalInviteType != AnimalInviteType.teacher)
            {
              if(animalStat.IsAnimalQuestEnable()) // randomly request animal quest
              {

                  // When the manager allows quests, a roll below animalQuestEventRatio starts a
                  // quest; a failed roll falls through to the letter or conversation lines below.
                  if(AnimalQuestManager.Instance.IsAnimalQuestEnable())
                  {   
                      ScFloat temp = UnityEngine.Random.Range(0f,1f);
                      if(temp < AnimalStat.animalQuestEventRatio)
                      {
                          SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Question, this.animalStat.baseStat.voicetype);

                          animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetText("animalQuest_"+ animalStat.data.animalType.ToString()));
                          AnimalQuestManager.Instance.MakeRandomAnimalQuest(animalStat);
                          return;
                      }

                  }
                  else
                  {
                      animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetText("animalQuest_ helpOther"));
                      return;

                  }
              } 
              else // not interaction yet
              {
                  // An unfinished quest takes priority over mood lines, then the happy buff, then
                  // the unhappy buff.
                  if(animalStat.currentAnimalQuest != null )
                  {
                      animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetText("animalQuest_"+ animalStat.data.animalType.ToString()));
                      return;
                  }
                  else if(animalStat.IsHappyBufTime())
                  {
                       animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetText("MoodUI_happyBuf"));
                       return;
                  }
                  else if(animalStat.IsUnHappyBufTime())
                  {
                       animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetText("MoodUI_unhappyBuf_hugry"));
                       return;
                  }


              }
            }
            //randomly read letter
            if(UnityEngine.Random.Range(0f,1f) < 0.25f && animalStat.data.animalRecord.letters.Count > 0)
            {
                   int randomIndex = UnityEngine.Random.Range(0, animalStat.data.animalRecord.letters.Count);
                   animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetRandomText("read_letter",animalStat.data.animalRecord.letters[randomIndex]));
            }
            else if(animalStat.animalInviteType == AnimalInviteType.graduatedAnimalInvite)
            {
                animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetRandomText("conversation_graduated_"+ animalStat.data.animalType.ToString()));
            }
            else
            {
                animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetRandomText("conversation_"+ animalStat.data.animalType.ToString()));
            }
           
        }
        // SimpleTouchSequence below replaces this with the pop duration.
        Myturn = 3f;
        // A running sequence (level-up, eating, gift, favourite object) or event (a love, sad or
        // gag buff, an invent result) is left to finish its cleanup; only with none running are
        // this animal's coroutines stopped.
        if(!OnGoingSequence && animalEventMaker.animalEventState == AnimalEventState.none)
            StopAllCoroutines();
        SimpleTouchSequence();
	}
    /// <summary>
    /// Highlights the animal for 0.3 seconds, plays a reply voice and sets Myturn to the pop
    /// duration.
    /// </summary>
    public void SimpleTouchSequence()
    {
        animalFxrender.HighLightAnimal(0.3f);
        SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Reply, this.animalStat.baseStat.voicetype);
        Myturn = animalMovement.ToPop(); 

    }
    
	/// <summary>
	/// Feeding is refused while a sequence or event runs; in snack wait, only a wanted snack is
	/// accepted, otherwise a meal is accepted unless the animal is full.
	/// </summary>
	public void OnTouchedEat()
	{
	    if(!OnGoingSequence)
	    {
            if(animalEventMaker.animalEventState == AnimalEventState.none)
			{
                if(OnSnackWait)
                {
                    if(ItemSelectDropUIController.instance.selectedSnack != null)
                    {
                        if(animalStat.CheckWantedSnack(ItemSelectDropUIController.instance.selectedSnack.key))
                        {
                            // The item is deducted only after every check passes, and eating
                            // starts only if the deduction succeeds.
                            if(ResourceManager.instance.MinusSnack(ItemSelectDropUIController.instance.selectedSnack.key,1))
                            {
                               
                                EatSnack(ItemSelectDropUIController.instance.selectedSnack.key);
                            }
                        }
                    }

                }
                else
                {

                  if(!(animalStat.GetCurrentMealCondition() == MealCondition.full))
                  {
                      if(ItemSelectDropUIController.instance.selectedMeal != null)
                      {
                          if(ResourceManager.instance.MinusMeal(ItemSelectDropUIController.instance.selectedMeal.key,1))
                          {
                               EatMeal(ItemSelectDropUIController.instance.selectedMeal.key);
                          }
                      }
                  }
                }
            }
	    }
	}
    
    /// <summary>
    /// Closes the selector and the selection circle; it does not change the input mode.
    /// </summary>
    public void EndEatMode()
    {   
        ItemSelectDropUIController.instance.close();
        animalFxrender.animalCommonObjectHolder.selectedCircleUI.Close();

        //usually Mode Changed By Touch UI
    }
    public void EndGiftMode()
    {
        ItemSelectDropUIController.instance.close();
         animalFxrender.animalCommonObjectHolder.selectedCircleUI.Close();

        //usually Mode Changed By Touch UI
    }
    /// <summary>
    /// Enters snack mode: Myturn 50 holds the animal, input switches to eat mode and the selector
    /// lists snacks, so OnTouchedEat takes the snack branch.
    /// </summary>
    public void StartSnackWait()
    {
        Myturn = 50f;
        animalMovement.ToIdle();
        InputManager.setMode(TouchMode.eat);
        animalFxrender.animalCommonObjectHolder.snackBalloonUI.Open(animalStat.GetCurrentSnackName(),animalStat.data.bSnackEat);
        ItemSelectDropUIController.instance.open(ItemType.snack);
        OnSnackWait = true;
    }
    /// <summary>
    /// Guarded by the flag, so repeated calls, such as from the selector-closed event after the
    /// snack set finishes, do nothing.
    /// </summary>
    public void EndSnackWait()
    {
        if(OnSnackWait)
        {
            OnSnackWait = false;

            animalFxrender.animalCommonObjectHolder.snackBalloonUI.Close();
            animalFxrender.animalCommonObjectHolder.selectedCircleUI.Close();

            Myturn = 0f;

        }
    }

    /// <summary>
    /// Only when an event can start and the base stat is not a teacher; one activities candy is
    /// deducted regardless of which candy key is selected.
    /// </summary>
    public void OnTouchedCandy()
	{
        if(animalEventMaker.IsEventEnable() && animalStat.baseStat.animalInviteType != AnimalInviteType.teacher)
        {
            if(ItemSelectDropUIController.instance.selecetedCandy != null)
            {
               if(ResourceManager.instance.MinusETC_Item(ResourceManager.etc_item_type.activitiesCandy,1))
               {
                   // The event is raised before the eating sequence starts, and the game is backed
                   // up after the selector closes.
                   if(EatActivitiesCandyEvent != null)
                   {
                       EatActivitiesCandyEvent(animalStat);
                   }

                   IEnumerator sequence = EatCandySequence();
                   StartCoroutine(sequence);
                   ItemSelectDropUIController.instance.selectedItemSlotUI.UpdateUI();
                   ItemSelectDropUIController.instance.close();
                   animalFxrender.animalCommonObjectHolder.selectedCircleUI.Close();
                   GameManager.instance.BackUpSave(SaveLoadManager.SaveReason.AutoSave);

               }
            }

        }
	}
    /// <summary>
    /// The flag is set here because EatMealSequence never sets it, which keeps further touches out
    /// until the sequence clears it; GiveMealToAnimal calls this on another animal so the meal
    /// coroutine runs on that animal.
    /// </summary>
    private void EatMeal(string mealKey)
    {
        IEnumerator sequence = EatMealSequence(mealKey);
        OnGoingSequence = true;
        StartCoroutine(sequence);
           if(ItemSelectDropUIController.instance.selectedItemSlotUI != null)
           {
               ItemSelectDropUIController.instance.selectedItemSlotUI.UpdateUI();
           }
    }
    /// <summary>
    /// Like EatMeal, the flag is set here because EatSnackSequence never sets it.
    /// </summary>
    private void EatSnack(string snackKey )
    {
        IEnumerator sequence = EatSnackSequence(snackKey);
        OnGoingSequence = true;
        StartCoroutine(sequence);
        if(ItemSelectDropUIController.instance.selectedItemSlotUI != null)
        {
            ItemSelectDropUIController.instance.selectedItemSlotUI.UpdateUI();
        }
    }

    /// <summary>
    /// Holds the animal with Myturn 50 and opens the gift selector; Myturn is reset by EndGiftWait.
    /// </summary>
    public void StartGiftWait()
    {
        Myturn = 50f;
        animalMovement.ToIdle();
        InputManager.setMode(TouchMode.gift);
        ItemSelectDropUIController.instance.open(ItemType.gift);
    }

    public void StartGiveLetter()
    {
        Myturn = 50f;
        animalMovement.ToIdle();
        // 80 is passed to the letter UI, and LetterCheck and EndGiftWait are passed as its two
        // callbacks.
        LetterUIController.instance.Open(80, LetterCheck, EndGiftWait);
    }
    /// <summary>
    /// Accepts letters of at least 3 characters; a 2-character text only opens the too-short popup
    /// and leaves the letter UI open.
    /// </summary>
    private void LetterCheck()
    {
        if(LetterUIController.instance.inputField.text.Length >=3)
        {
            GiveLetter();
        }
        else
        {
            msgPopupUIController.instance.open(TextHelper.GetText("Too_short_letter"));
        }
    }
    /// <summary>
    /// The sequence is started before GetLetterEvent is raised, and the flag is set so touches
    /// wait.
    /// </summary>
    private void GiveLetter()
    {
        IEnumerator sequence = GiveLetterSequence();
        OnGoingSequence = true;
        StartCoroutine(sequence);
        if(GetLetterEvent != null)
        {
            GetLetterEvent(animalStat);
        }
        
    }
    public void EndGiveLetterWait()
    {
        Myturn = 0f;
    }
    public void EndGiftWait()
    {
        Myturn = 0f;
    }

    /// <summary>
    /// Gift keys are parsed as AnimalType names with case checked; Enum.Parse throws for a key that
    /// is not an enum member.
    /// </summary>
    public void OnTouchedGift()
    {
        if(!OnGoingSequence)
        {
           if(animalEventMaker.animalEventState == AnimalEventState.none)
            {
                if(ItemSelectDropUIController.instance.selecetedGift == null)
                {
                    return;
                }
               if(ResourceManager.instance.Minus_Card((AnimalType)Enum.Parse(typeof(AnimalType),ItemSelectDropUIController.instance.selecetedGift.key,false),1))
               {
                    // A previous gift sequence is stopped so two never animate at once on this
                    // animal.
                    if(giftSequeceCoroutine != null)
                    {
                        StopCoroutine(giftSequeceCoroutine);
                    }
	                giftSequeceCoroutine = GiftSequence();
	                StartCoroutine(giftSequeceCoroutine);
                    ItemSelectDropUIController.instance.selectedItemSlotUI.UpdateUI();
                    if(GetGiftEvent != null)
                    {
                        GetGiftEvent(animalStat,ItemSelectDropUIController.instance.selecetedGift.key);
                    }

                }
                
            }
        }
    }

    /// <summary>
    /// Drops the meal, lifts the unhappy buff if the animal was hungry, eats, then applies the
    /// meal's bonus as experience or weight.
    /// </summary>
    public IEnumerator EatMealSequence(string mealKey)
    {   
        animalFxrender.renderUI(TouchMode.eat);
        animalFxrender.animalCommonObjectHolder.dropFoodUI.DropItem(mealKey);
        Myturn = animalMovement.ToIdle();
        yield return new WaitForSeconds(0.3f);
        animalFxrender.animalCommonObjectHolder.emoticonUI.close(Emoticon.eat);
        // The meal condition is read before eat is called, so it reflects the state before this
        // meal.
        if(animalStat.GetCurrentMealCondition() == MealCondition.hungry)
        {
            animalFxrender.faceRenderer.clearFace();
            animalStat.RemoveUnhappyBuf();
        }
        animalStat.eat(mealKey);
        // Myturn takes the eating duration and the sequence waits that same value, so wandering
        // resumes as the bonus appears.
        Myturn = animalMovement.ToEat();
        SoundManager.instance.PlayFx("fx_animal_happy2");
        EndEatMode();

        yield return new WaitForSeconds(Myturn);
        
        MealData mealdata = GameDataManager.Instance.gameData.mealTable[mealKey];
        if(mealdata.animalStatBonusType == AnimalStatBonusType.animalExp)
        {
            animalStat.AddAnimalExp((int)mealdata.bonus_amount);
            animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp,mealdata.bonus_amount);
        }
        else if(mealdata.animalStatBonusType == AnimalStatBonusType.weight)
        {
            animalStat.data.weight += mealdata.bonus_amount;
            animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.weight,mealdata.bonus_amount);
            // The cage teacher's factor scales an extra weight gain; for a bonus_amount of 2 and
            // factor 0.5, 1 more is added and shown after a second.
            float bonusfactor = TeacherManager.instance.GetCurrentCageTeacerCandyBonusFactor(SkillType.weight,CageManager.instance.GetCurrentCageWithAimalGameObject(gameObject));
            // Any factor above float.Epsilon, that is any positive factor, gives the extra weight.
            if(bonusfactor > float.Epsilon)
            { 
                yield return new WaitForSeconds(1f);
                float bonusWeight = mealdata.bonus_amount * bonusfactor;
                animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.weight,bonusWeight);
                animalStat.data.weight += bonusWeight;
            }
        }
      
        SetOnGoingSequecne(false);
    }

    /// <summary>
    /// Eats one snack of the wanted set; when both bSnackEat entries are false afterwards it grants
    /// the set rewards and ends the snack wait, otherwise it reopens the balloon for the next
    /// snack.
    /// </summary>
    public IEnumerator EatSnackSequence(string snackKey)
    {   
        
        animalFxrender.animalCommonObjectHolder.snackBalloonUI.Close();
        // Myturn 100 holds the animal through the snack; it is reset only through EndSnackWait in
        // the finished-set branch.
        Myturn =  100f;

        animalFxrender.animalCommonObjectHolder.dropFoodUI.DropItem(snackKey);
        animalMovement.ToIdle();
        yield return new WaitForSeconds(0.3f);

        SnackData snackData = GameDataManager.Instance.gameData.snackTable[snackKey];

        animalStat.eatSnack(snackKey);
        float waitTime = animalMovement.ToEat();
        SoundManager.instance.PlayFx("fx_animal_happy2");
        yield return new WaitForSeconds(waitTime);
        animalMovement.ToHappy();
        animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);

        // The all type shows the same amount for gag, date and invent scores, 0.4 seconds apart.
        if(snackData.animalStatBonusType == AnimalStatBonusType.all ) // candy
        {
             animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.gagScore,snackData.bonus_amount);
             yield return new WaitForSeconds(0.4f);
             animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.dateScore,snackData.bonus_amount);
             yield return new WaitForSeconds(0.4f);
             animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.inventScore,snackData.bonus_amount);
             yield return new WaitForSeconds(1f);
        }
        else if(snackData.animalStatBonusType == AnimalStatBonusType.weight)
        {
             animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.weight,snackData.bonus_amount);
             yield return new WaitForSeconds(1f);
        float bonusfactor = TeacherManager.instance.GetCurrentCageTeacerCandyBonusFactor(SkillType.weight,CageManager.instance.GetCurrentCageWithAimalGameObject(gameObject));
            if(bonusfactor > float.Epsilon)
            { 
                float bonusWeight = snackData.bonus_amount * bonusfactor;
                animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.weight,bonusWeight);
                animalStat.data.weight += bonusWeight;
                yield return new WaitForSeconds(1f);
            }
        }
        // Both flags false triggers the set reward; the selector closes first, so its closed event
        // also reaches EndSnackWait.
        if((!animalStat.data.bSnackEat[0])&&(!animalStat.data.bSnackEat[1]))
        {
            ItemSelectDropUIController.instance.close();
            yield return new WaitForSeconds(0.5f);
            animalMovement.ToHappy();
            animalStat.AddAnimalExp(animalStat.GetEatSnackSetAnimalExp());
            animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp,animalStat.GetEatSnackSetAnimalExp());
            yield return new WaitForSeconds(0.3f);
            RewardDropUIController.instance.RenderResourceDrop(ResourceType.userExp, animalStat.GetEatSnackSetUserExp(), animalFxrender.transform_fx_top.position, 1f);
            yield return new WaitForSeconds(0.7f);
            EndSnackWait();
        }
        else
        {
            animalMovement.ToIdle();
            animalFxrender.animalCommonObjectHolder.snackBalloonUI.Open(animalStat.GetCurrentSnackName(),animalStat.data.bSnackEat);
        }
		animalFxrender.faceRenderer.clearFace();
        SetOnGoingSequecne(false);
    }
    /// <summary>
    /// Eats the selected candy, clears the flag, then starts the skill event; the flag is cleared
    /// first so the event is not started while a sequence is marked running.
    /// </summary>
    public IEnumerator EatCandySequence()
    {
        OnGoingSequence = true;
        animalFxrender.animalCommonObjectHolder.dropFoodUI.DropItem(ItemSelectDropUIController.instance.selecetedCandy.key);
        Myturn =    animalMovement.ToIdle();
        yield return new WaitForSeconds(0.3f);
        SoundManager.instance.PlayFx("fx_animal_happy2");
        Myturn = animalMovement.ToEat();
        yield return new WaitForSeconds(Myturn);
        SetOnGoingSequecne(false);
        animalEventMaker.startEvent(AnimalEventType.skill);
    }
    

    /// <summary>
    /// Shows the gift, grants card experience when the gift is a card, then plays three happy hops
    /// and a 5 second idle before releasing Myturn.
    /// </summary>
    public IEnumerator GiftSequence()
	{   
        OnGoingSequence = true;
        Myturn =  50f;
	   
		animalFxrender.animalCommonObjectHolder.dropFoodUI.DropItem(ItemSelectDropUIController.instance.selecetedGift.key);
		animalMovement.ToIdle();
		yield return new WaitForSeconds(0.5f);

        if(ItemSelectDropUIController.instance.selecetedGift.isCard) // got card
        {
            animalStat.AddAnimalExp(animalStat.GetCardEXP());
            animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp,animalStat.GetCardEXP());
        }
		SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Happy, this.animalStat.baseStat.voicetype);
		animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetRandomText("GetGift"));
		animalFxrender.faceRenderer.SetFace(FaceType.love,true);
        // The flag is cleared here, before the hops, so new touches are accepted while Myturn 50
        // still keeps the animal from wandering.
        SetOnGoingSequecne(false);
		float waitTime = 0f;
		for(int i =0;i<3;i++)
		{
			waitTime = animalMovement.ToHappy();
			yield return new WaitForSeconds(waitTime);
		}

		animalMovement.ToIdle();
        yield return new WaitForSeconds(5f);

        Myturn = 0f;
	animalFxrender.faceRenderer.clearFace();
    SetOnGoingSequecne(false);

    }
    

    /// <summary>
    /// After a 1 second lead-in, the letter text in the input field at that moment is stored and
    /// the letter experience is granted.
    /// </summary>
    public IEnumerator GiveLetterSequence()
    {   
        OnGoingSequence = true;
        Myturn =  50f;
       
        yield return new WaitForSeconds(0.5f);
        
        animalFxrender.animalCommonObjectHolder.dropFoodUI.DropItem("letter");
        animalMovement.ToIdle();

        yield return new WaitForSeconds(0.5f);
        
        animalStat.GetLetter(LetterUIController.instance.inputField.text);
        animalStat.AddAnimalExp(GET_LETTER_BONUS_HAPPINESS);
        animalFxrender.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp,GET_LETTER_BONUS_HAPPINESS);
        // getLetterToday is set to true here; this method never clears it.
        animalStat.data.getLetterToday = true;
        

        SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Happy, this.animalStat.baseStat.voicetype);
        animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetText("GetLetter"));
        animalFxrender.faceRenderer.SetFace(FaceType.love,true);
        SetOnGoingSequecne(false);
        float waitTime = 0f;
        for(int i =0;i<3;i++)
        {
            waitTime = animalMovement.ToHappy();
            yield return new WaitForSeconds(waitTime);
        }

        animalMovement.ToIdle();
        yield return new WaitForSeconds(1f);

        Myturn = 0f;
        animalFxrender.faceRenderer.clearFace();
        SetOnGoingSequecne(false);
    }
    
    /// <summary>
    /// Myturn 100 keeps the animal from wandering while it is held up.
    /// </summary>
    public void OnHoldUp()
    {
        Myturn = 100f;
        animalMovement.ToHoldUp();
        animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);
        SoundManager.instance.PlayFx("fx_animal_happy2");
    }
    /// <summary>
    /// Myturn takes the put-down animation length, so wandering resumes once it ends.
    /// </summary>
    public void OnHoldDown()
    {
        Myturn = animalMovement.ToHoldDown();
        animalFxrender.faceRenderer.clearFace();
        SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Reply, this.animalStat.baseStat.voicetype);

    }
    /// <summary>
    /// Picks the next autonomous action and sets Myturn to its duration; an animal on a blocking
    /// collider is first sent back toward its parent.
    /// </summary>
    void DesideNextState()
    {
        animalMovement.SetAnimationSpeed(1f);
        if(animalMovement.AmIonBlockingCollision())
        {   
            // The target is the midpoint of the parent and the animal, for example parent at
            // (0,0,0) and animal at (4,2,0) give (2,1,0).
            Myturn = animalMovement.ToMovePosition(transform.parent.position*0.5f + transform.position*0.5f, false);
            Debug.Log("DesideNextState: Animal is on BlockingBox. Back to originPosition");
        }
        else
        {
            // The int roll covers 0 to idleRatio+moveRatio-1; with 20 and 20 it covers 0 to 39,
            // and the <= test sends 21 of the 40 values to idle.
            int roulette = UnityEngine.Random.Range(0,idleRatio+moveRatio);
            if(roulette <= idleRatio)
            {
                if(animalStat.animalInviteType == AnimalInviteType.teacher)
                {
                    if(UnityEngine.Random.Range(0f,1f)< TEACHER_IDLE2_RATIO)
                    {
                        Myturn = animalMovement.ToIdle2();
                    }
                    else
                    {
                        Myturn = animalMovement.ToIdle();
                    }
                }
                else
                {
                    Myturn = animalMovement.ToIdle();
                }
            }
            else
            {
                Myturn = animalMovement.ToMove();
            }
        }
    }

    /// <summary>
    /// Paired talk event: both animals are locked and faced together, step toward their midpoint
    /// three times, then Try_love decides between a love buff for both or a sad buff and retreat
    /// for this one.
    /// </summary>
    public IEnumerator EventAction_Talk(GameObject otherAnimal)
    {
        OnGoingSequence = true;
       
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
        otherAnimal.GetComponentInChildren<CommonTouchInput>().lockDrag = true;

        Myturn = 100f;
        // The other animal's Myturn and flag are set directly so its own Update and touches stay
        // out during the event.
        otherAnimal.GetComponent<AnimalController>().Myturn = 100f;
        otherAnimal.GetComponent<AnimalController>().OnGoingSequence =true;

        animalMovement.faceEachOther(otherAnimal);
        Vector3 myPositionOrigin = gameObject.transform.position;
        Vector3 centerPosition = Vector3.Lerp(gameObject.transform.position,otherAnimal.transform.position,0.5f);
        float MovingSpeed = 0.6f;
        
        
        animalEventMaker.animalCommonObjectHolder.emoticonUI.closeEventEmoticon();
        animalMovement.ToTalk();
        // Each step lerps from the current position by 10, 20 and then 30 percent toward the fixed
        // midpoint, so the pair draws closer step by step.
        StartCoroutine(animalMovement.SmoothMove(Vector3.Lerp(gameObject.transform.position,centerPosition,0.1f), MovingSpeed));
        otherAnimal.GetComponent<AnimalMovement>().ToTalk();
        StartCoroutine(otherAnimal.GetComponent<AnimalMovement>().SmoothMove(Vector3.Lerp(otherAnimal.transform.position,centerPosition,0.1f), MovingSpeed));
        otherAnimal.GetComponent<AnimalEventMaker>().animalCommonObjectHolder.emoticonUI.open(Emoticon.question,1f);

        yield return new WaitForSeconds(2f);

        animalMovement.ToTalk();
        StartCoroutine(animalMovement.SmoothMove(Vector3.Lerp(gameObject.transform.position,centerPosition,0.2f), MovingSpeed));
        otherAnimal.GetComponent<AnimalMovement>().ToTalk();
        StartCoroutine(otherAnimal.GetComponent<AnimalMovement>().SmoothMove(Vector3.Lerp(otherAnimal.transform.position,centerPosition,0.2f), MovingSpeed));
        yield return new WaitForSeconds(2f);
        animalMovement.ToTalk();
        StartCoroutine(animalMovement.SmoothMove(Vector3.Lerp(gameObject.transform.position,centerPosition,0.3f), MovingSpeed));
        otherAnimal.GetComponent<AnimalMovement>().ToTalk();
        StartCoroutine(otherAnimal.GetComponent<AnimalMovement>().SmoothMove(Vector3.Lerp(otherAnimal.transform.position,centerPosition,0.3f), MovingSpeed));
        animalEventMaker.animalCommonObjectHolder.emoticonUI.open(Emoticon.love,3f);
        yield return new WaitForSeconds(3f);
        
        if(animalEventMaker.Try_love(otherAnimal))
        {
            animalMovement.ToTalk();
            otherAnimal.GetComponent<AnimalMovement>().ToTalk();
            yield return new WaitForSeconds(0.6f);
            animalMovement.ToTalk();
            otherAnimal.GetComponent<AnimalMovement>().ToTalk();
            yield return new WaitForSeconds(0.6f);
            animalMovement.ToTalk();
            otherAnimal.GetComponent<AnimalMovement>().ToTalk();
            yield return new WaitForSeconds(0.6f);
            animalMovement.ToTalk();
            otherAnimal.GetComponent<AnimalMovement>().ToTalk();
            yield return new WaitForSeconds(1f);
            // Both buff coroutines run on this component, so stopping this component's coroutines
            // also stops the other animal's buff.
            StartCoroutine(animalEventMaker.start_loveBuff(true)); 
            StartCoroutine(otherAnimal.GetComponent<AnimalEventMaker>().start_loveBuff(false));
            Myturn = 0f;
            otherAnimal.GetComponent<AnimalController>().Myturn = 0f;


        }
        else
        {
            // On failure the other animal is released and its event cleared at once, while this
            // one backs off toward its starting point.
            otherAnimal.GetComponent<AnimalController>().Myturn = 0f;
            otherAnimal.GetComponent<AnimalEventMaker>().ClearEvent();
            StartCoroutine(animalEventMaker.start_SadBuff()); 
            animalMovement.ToTalk();
            StartCoroutine(animalMovement.SmoothMove(Vector3.Lerp(gameObject.transform.position,myPositionOrigin,0.1f), MovingSpeed));
            yield return new WaitForSeconds(1.5f);
            animalMovement.ToTalk();
            StartCoroutine(animalMovement.SmoothMove(Vector3.Lerp(gameObject.transform.position,myPositionOrigin,0.2f), MovingSpeed));
            yield return new WaitForSeconds(1.5f);
            animalMovement.ToTalk();
            StartCoroutine(animalMovement.SmoothMove(Vector3.Lerp(gameObject.transform.position,myPositionOrigin,0.3f), MovingSpeed));
            yield return new WaitForSeconds(1.5f);
            Myturn = 0f;

        }
        // Both flags are cleared only after either branch has finished its waits.
        OnGoingSequence = false;
        otherAnimal.GetComponent<AnimalController>().SetOnGoingSequecne(false);
    }

    /// <summary>
    /// Watches another animal's gag: subscribes to the static gag events, shows a question mark,
    /// and clears the flag after a second while Myturn keeps it still until the gag ends.
    /// </summary>
    public IEnumerator EventAction_WatchGag(GameObject otherAnimal)
    {
        OnGoingSequence = true;
        Myturn = animalEventMaker.skillTime_gag + 3f;
        animalMovement.LookAt(otherAnimal);
        // Every watcher of any gag is subscribed; the wrapper filters by event target, and
        // EventEventAction_GagEnd removes both handlers.
        AnimalEventMaker.GagLaugh+= EventEventAction_Laugh_Wrapper;
        AnimalEventMaker.GagEnd += EventEventAction_GagEnd;

        animalMovement.ToTalk();
        animalEventMaker.animalCommonObjectHolder.emoticonUI.open(Emoticon.question,3f);
        yield return new WaitForSeconds(1f);
        animalMovement.ToIdle();
        SetOnGoingSequecne(false);

    }
    /// <summary>
    /// Watches an invention and waits for InventResult; the flag stays set until Myturn drops to 6
    /// or less, either from the countdown or from a result resetting it.
    /// </summary>
    public IEnumerator EventAction_WatchInvent(GameObject otherAnimal)
    {
        OnGoingSequence = true;
        Myturn = animalEventMaker.skillTime_invent + 10f;
        animalMovement.LookAt(otherAnimal);
        AnimalEventMaker.InventResult += EventAction_InventResult_Wrapper;

        animalMovement.ToTalk();
        animalEventMaker.animalCommonObjectHolder.emoticonUI.open(Emoticon.question,3f);
        yield return new WaitForSeconds(1f);
        animalMovement.ToIdle();
        // Update keeps lowering Myturn, so a question mark reappears every 6 to 10 seconds until
        // at most 6 seconds remain.
        while(Myturn > 6f)
        {
          animalEventMaker.animalCommonObjectHolder.emoticonUI.open(Emoticon.question,3f);
          yield return new WaitForSeconds(UnityEngine.Random.Range(6f,10f));
        }
        SetOnGoingSequecne(false);

    }
    /// <summary>
    /// Starts a laugh only when the laughing performer is this animal's event target.
    /// </summary>
    public void EventEventAction_Laugh_Wrapper(AnimalEventMaker eventTargetAnimal)
    {
        if(animalEventMaker.eventTargetAnimal == eventTargetAnimal)
        {
            StartCoroutine(EventAction_Laugh());
        }
    }
    public IEnumerator EventAction_Laugh()
    {
        animalEventMaker.animalCommonObjectHolder.emoticonUI.open(Emoticon.laugh,2f);
        animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);
        animalMovement.ToTalk();
        // Int Random.Range excludes the upper bound, so 2 to 4 extra talks follow.
        int maxLaugh = UnityEngine.Random.Range(2,5);
        for(int i =0; i < maxLaugh ; i ++)
        {
            float waitSecond = UnityEngine.Random.Range(0.3f,0.6f);
            yield return new WaitForSeconds(waitSecond);
            animalMovement.ToTalk();
        }
        animalMovement.ToIdle();
        yield return new WaitForSeconds(1f);
        animalFxrender.faceRenderer.clearFace();
    }
    /// <summary>
    /// Unsubscribes only on a result from its own target, so results from other animals leave it
    /// listening.
    /// </summary>
    public void EventAction_InventResult_Wrapper(AnimalEventMaker eventTargetAnimal, bool success)
    {
        if(animalEventMaker.eventTargetAnimal == eventTargetAnimal)
        {
            AnimalEventMaker.InventResult -= EventAction_InventResult_Wrapper;
            if(success)
            {
                StartCoroutine(EventAction_InventResultSuccess());
            }
            else
            {
                StartCoroutine(EventAction_InventResultFail(eventTargetAnimal));
            }
        }
    }
    /// <summary>
    /// Grants invent success experience, releases Myturn and clears the event.
    /// </summary>
    public IEnumerator EventAction_InventResultSuccess()
    {
        animalMovement.ToTalk();
        animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);
        yield return new WaitForSeconds(1f);
        animalMovement.ToTalk();
        yield return new WaitForSeconds(1f);
        int exp = animalStat.GetEventSuccessExp(SkillType.invent,false);
        animalEventMaker.animalCommonObjectHolder.worldRewardUI.renderReward(RewardSpriteType.animalExp,exp);
        animalStat.AddAnimalExp(exp);
        Myturn = 0f;
        animalEventMaker.ClearEvent();
    }
	/// <summary>
	/// Moves 3 units directly away from the performer; a watcher at (2,0,0) and performer at
	/// (0,0,0) give a move of (3,0,0).
	/// </summary>
	public IEnumerator EventAction_InventResultFail(AnimalEventMaker eventTargetAnimal)
	{
		float moveDistance = 3f;
        animalFxrender.faceRenderer.SetFace(FaceType.frown,true);
        animalEventMaker.animalCommonObjectHolder.emoticonUI.open(Emoticon.exclamation,3f);
        Vector3 Direction = transform.position - eventTargetAnimal.transform.position;
        Direction = Vector3.Normalize(Direction) * moveDistance;

		Myturn = animalMovement.ToMoveDirectionSpeed(Direction,false,3f);
		yield return new WaitForSeconds(3f);
        animalFxrender.faceRenderer.clearFace();
        animalEventMaker.ClearEvent();
	} 
    /// <summary>
    /// Removes both gag handlers, gives a short 3 second pause, then starts the gag buff.
    /// </summary>
    public void EventEventAction_GagEnd()
    {
        AnimalEventMaker.GagLaugh-= EventEventAction_Laugh_Wrapper;
        AnimalEventMaker.GagEnd -= EventEventAction_GagEnd;
        Myturn = 3f;
       StartCoroutine(animalEventMaker.start_gagBuff());
    }



    /// <summary>
    /// The handle is kept so EndInvitedSequence can stop this coroutine.
    /// </summary>
    public void StartInviteSequence(AnimalController[] animals, AnimalInviteType inviteType)
    {
        coroutineBeStoped = StartCoroutine(InvitedSequence(animals, inviteType));
    }

    /// <summary>
    /// Host scene for an invite: UI is hidden, the host walks in, speaks by invite type, and the
    /// guests pop in three staggered rounds before EndInvitedSequence restores everything.
    /// </summary>
    IEnumerator InvitedSequence(AnimalController[] animals, AnimalInviteType inviteType)
    {
        animalsToCleanUp = animals;
        // The guests' flags and Myturn are also set below so none of them reacts or wanders during
        // the scene.
        OnGoingSequence = true;
        yield return new WaitForSeconds(0.1f);
        ScreenEffectManager.instance.SetMainUICanvasGroup(0f,1f,false,UI_hideMode.hideAll);
        ScreenEffectManager.instance.SetBlackBackImage(false,0f,0f);

        // After hide All ui, set backgroundsound,BG FX;
        SoundManager.instance.PlayMusic("BGM_activieties", SoundManager.StartMode.FadeIn_Start);
        BG_FX_Manager.instance.PlaySeasonTemporaryFX();
        Myturn = 20f;
        transform.position = CageManager.instance.GetCurrentCage_InviteStartPosition().position;
        // You now can see Main AnimalUI
        animalStat.StopSimulateStat();
        animalFxrender.animalCommonObjectHolder.emoticonUI.HideUI(true);
        animalFxrender.animalCommonObjectHolder.petTutorial.EndTutorial();

        //set InvitedAnimals
        foreach(AnimalController ac in animals)
        {
            ac.Myturn = 20f;
            ac.OnGoingSequence = true;
            ac.transform.position = CageManager.instance.GetRandomGreetingPosition();
            // Stat simulation is stopped for the host and each guest; EndInvitedSequence starts it
            // again.
            ac.animalStat.StopSimulateStat();
            ac.animalFxrender.animalCommonObjectHolder.emoticonUI.HideUI(true);
            ac.animalMovement.turn(AnimalMovement.LookingDirection.left);
            ac.animalFxrender.animalCommonObjectHolder.petTutorial.EndTutorial();
            ac.animalMovement.ToIdle();
        }

        //active animal walk to right slowly
        animalMovement.turn(AnimalMovement.LookingDirection.right);
        float MovingSpeed = 1f;
		float moveDistance = 3.3f;
        // The host walks 3.3 units right at speed 1, and the returned value is used as the wait.
        float waitTime = animalMovement.ToMoveDirectionSpeed(new Vector3(moveDistance,0,0),false, MovingSpeed);

        yield return new WaitForSeconds(waitTime);
        animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);
        // Only spontaneous and graduated invites have a spoken line; other invite types skip it.
        if(inviteType == AnimalInviteType.spontaneous)
        {
            animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetRandomText("invite_"+animalStat.data.animalType.ToString()));
        }
        else if(inviteType == AnimalInviteType.graduatedAnimalInvite)
        {
            animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetRandomText("invite_graduated_"+animalStat.data.animalType.ToString()));
        }
        animalMovement.ToIdle();
		yield return new WaitForSeconds(1.5f);
        animalMovement.ToPop(); 
        yield return new WaitForSeconds(0.6f);
        animalMovement.ToPop();
yield return new WaitForSeconds(2f);


        //active animal walk to back right
		animalFxrender.faceRenderer.clearFace();
        MovingSpeed = 1.4f;
		moveDistance = 5f;
        // The second walk is 5 units at speed 1.4.
        waitTime = animalMovement.ToMoveDirectionSpeed(new Vector3(moveDistance,0,0),false, MovingSpeed);
		yield return new WaitForSeconds(waitTime);

        //greeting each other
        animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);
        animalMovement.ToPop();
        if(inviteType == AnimalInviteType.spontaneous)
        {
            animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetRandomText("greeting_"+animalStat.data.animalType.ToString()));
        }
        else if(inviteType == AnimalInviteType.graduatedAnimalInvite)
        {
            animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(TextHelper.GetRandomText("greeting_graduated_"+animalStat.data.animalType.ToString()));
        }


		yield return new WaitForSeconds(1f);
        animalMovement.ToIdle();
        foreach(AnimalController ac in animals)
		{
			ac.animalFxrender.faceRenderer.SetFace(FaceType.laugh,true);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0f,0.1f));
           ac.animalMovement.ToPop();
            // In the first round each guest has a 50 percent chance of a laugh emoticon; each
            // guest's pop is staggered by 0 to 0.1 seconds.
            if(UnityEngine.Random.Range(0f,1f) > 0.5f)
            {
                ac.animalFxrender.animalCommonObjectHolder.emoticonUI.open(Emoticon.laugh);
            }

		}
		yield return new WaitForSeconds(0.6f);
		foreach(AnimalController ac in animals)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(0f,0.1f));
            ac.animalMovement.ToPop();
		}
		yield return new WaitForSeconds(0.6f);
		foreach(AnimalController ac in animals)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(0f,0.1f));
            ac.animalMovement.ToPop();
		}
		yield return new WaitForSeconds(1.6f);
        // Ending is done from inside the coroutine, so the StopCoroutine call there stops this
        // same coroutine after the cleanup.
        EndInvitedSequence();

    }

    /// <summary>
    /// Restores the main UI, restarts stat simulation and releases the host and every stored guest,
    /// then hands the music back to the music box.
    /// </summary>
    public void EndInvitedSequence()
    {
        StopCoroutine(coroutineBeStoped);
        ScreenEffectManager.instance.SetMainUICanvasGroup(1f,1f,true,UI_hideMode.hideAll);
        animalFxrender.faceRenderer.clearFace();
        animalStat.StartSimulateStat();
        animalFxrender.animalCommonObjectHolder.emoticonUI.HideUI(false);
        Myturn = 0f;
        foreach(AnimalController ac in animalsToCleanUp)
        {
			ac.animalFxrender.faceRenderer.clearFace();
			ac.animalStat.StartSimulateStat();
			ac.animalFxrender.animalCommonObjectHolder.emoticonUI.close(Emoticon.laugh);
			ac.animalFxrender.animalCommonObjectHolder.emoticonUI.HideUI(false);
			ac.Myturn = 0f;
            ac.SetOnGoingSequecne(false);
        }
        SetOnGoingSequecne(false);
        MusicBoxManager.instance.PlayBGM();
    }

    /// <summary>
    /// Walks to a random cage point at double speed, plays one of three goodbye scripts line by
    /// line, walks off to x of -15 and destroys this animal.
    /// </summary>
    public IEnumerator InvitedAnimalGoodByeSequence()
    {
        OnGoingSequence = true;
        yield return new WaitForSeconds(0.1f);
       Myturn = 100f;
        animalStat.StopSimulateStat();
        animalFxrender.animalCommonObjectHolder.emoticonUI.HideUI(true);
        animalMovement.turn(AnimalMovement.LookingDirection.right);
        float waitTime = animalMovement.ToMovePositionSpeed(GetComponentInParent<Cage>().GetRandomAnimalPoint(),false, animalMovement.moveSpeed * 2f );
        yield return new WaitForSeconds(waitTime);
        animalMovement.ToIdle();

        animalFxrender.faceRenderer.SetFace(FaceType.sad,true);
        yield return new WaitForSeconds(1.5f);
        animalMovement.ToPop(); 
        yield return new WaitForSeconds(0.6f);
        animalMovement.ToPop();
        yield return new WaitForSeconds(2f);
        // Int Random.Range excludes 3, so one of three scripts, 0 to 2, is picked.
        int randomIndex = UnityEngine.Random.Range(0,3);
        var goodbyeMentList = TextHelper.GetSequancialText("InvitedAnimalGoodBye_" + randomIndex.ToString());
        foreach(KeyStringPair ment in goodbyeMentList)
        {
            this.animalFxrender.animalCommonObjectHolder.talkBalloonUI.Open(ment.GetString());
            yield return new WaitForSeconds(2f);
        }

        waitTime = animalMovement.ToMovePositionSpeed(new Vector3(-15,transform.position.y,transform.position.z),false, animalMovement.moveSpeed * 2f );
        yield return new WaitForSeconds(waitTime);
        animalFxrender.faceRenderer.clearFace();
        Myturn = 0f;
        SetOnGoingSequecne(false);
        // Destroying the GameObject also ends this coroutine, so the lines before it are the last
        // to run.
        Destroy(this.gameObject);

    }

    /// <summary>
    /// Sets Myturn to 20 and ends after one frame.
    /// </summary>
    public IEnumerator Greeting()
    {
        Myturn = 20f;
        yield return null;

    }
    /// <summary>
    /// This animal walks beside the eater, which is locked and held with Myturn 20, then starts the
    /// eater's own meal sequence and pops four times.
    /// </summary>
    public IEnumerator GiveMealToAnimal(AnimalController mealEatAnimalController, string meal )
    {   
        float waitTime = 0f;
        OnGoingSequence = true;
        SoundManager.instance.PlayAnimalFX(SoundManager.AnimalSFX.Reply, this.animalStat.baseStat.voicetype);
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
        animalFxrender.faceRenderer.SetFace(FaceType.proud,true);
        animalFxrender.animalCommonObjectHolder.emoticonUI.setSprite(Emoticon.exclamation);
        Myturn = 20f;

        mealEatAnimalController.OnGoingSequence = true;
        mealEatAnimalController.gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = true;
        mealEatAnimalController.Myturn = 20f;
        mealEatAnimalController.animalFxrender.animalCommonObjectHolder.emoticonUI.setSprite(Emoticon.exclamation);
        mealEatAnimalController.animalMovement.ToIdle();

        float offset;
        // The offset keeps the giver on its own side: a giver at x 5 and an eater at x 2 give a
        // target x of 3.5.
        if(transform.position.x > mealEatAnimalController.transform.position.x)
        {
           offset = 1.5f; 
        }
        else
        {
           offset = -1.5f; 
        }
        Vector3 destPositon = new Vector3(mealEatAnimalController.transform.position.x+offset, mealEatAnimalController.transform.position.y, mealEatAnimalController.transform.position.z-0.2f);

        waitTime = animalMovement.ToMovePositionSpeed(destPositon,false,1.7f);
        yield return new WaitForSeconds(waitTime);
        animalMovement.ToIdle();

        yield return new WaitForSeconds(1f);
        // EatMeal sets the eater's flag and runs the meal on the eater, whose sequence clears it;
        // this method releases only the eater's drag lock and emoticon.
        mealEatAnimalController.EatMeal(meal);
        for(int i =0; i<4; i++)
        {
            animalMovement.ToPop();
            yield return new WaitForSeconds(0.6f);

        }
        animalMovement.ToIdle();
        yield return new WaitForSeconds(2f);
        animalFxrender.animalCommonObjectHolder.emoticonUI.close(Emoticon.exclamation);
        mealEatAnimalController.animalFxrender.animalCommonObjectHolder.emoticonUI.close(Emoticon.exclamation); 
        animalFxrender.faceRenderer.clearFace();
        gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = false;
        mealEatAnimalController.gameObject.GetComponentInChildren<CommonTouchInput>().lockDrag = false;
        SetOnGoingSequecne(false);

        animalFxrender.faceRenderer.clearFace();
        Myturn = 0f;

    }
	// Update is called once per frame	
    void Update()
	{
		// When the countdown falls below float.Epsilon a new action is chosen, and the subtraction
		// still runs in the same frame; a Myturn of 0.01 with a 0.016 second frame becomes -0.006
		// and triggers the choice next frame.
		if(Myturn < float.Epsilon)
		{
			DesideNextState();
		}
        Myturn -= Time.deltaTime;

	}
    }
