/*
 * Moves one contestant in a quiz race toward a goal on the x axis. Each question, Turn_Problem
 * resets the result and schedules a delayed answer for AI players, and also for the user in auto
 * mode. A real user's answer arrives through the button event instead. CheckAnswer grades the
 * answer by correctness and response time, adds points and starts ResultEventSequence. That
 * sequence shows the result, slides the animal a distance in proportion to the points gained and,
 * once the goal is reached, calls back into LoveContestManager. Init sets the goal points and
 * track length and must run with the animal already at its start.
 */
using UnityEngine;
using System.Collections;

public class LoveContestMover : MonoBehaviour
{
    public enum AnswerResult{
        Wrong=0,
        Good=1,
        Great =2,
        Timeout =3
    }   
    /// <summary>
    /// Multiplier on loveScore for a Great answer. The time values below are seconds of response
    /// time: under 0.9 is Great, under 1.6 is Good, and anything slower is Timeout.
    /// </summary>
    static float static_GreatBonus = 1.16f;
    /// <summary>
    /// Both tables are indexed by contest level, clamped to the last entry: the chance that an AI
    /// answers correctly, and the upper bound of its random answer delay, whose lower bound is 0.8
    /// s.
    /// </summary>
    static float[] static_AI_correctRatio ={0.8f,0.85f,0.9f,0.95f};
    static float[] static_AI_timeMiss = {1.6f,1.6f,1.5f,1.4f};
    static float static_Time_Good = 1.6f;
    static float static_Time_Great = 0.9f;
    /// <summary>
    /// Upper bound of the random delay before the auto-mode user answers; the teacher value is
    /// shorter.
    /// </summary>
    static float auto_TimeDelay = 1.8f;
    static float auto_TimeDelay_teacher = 1.3f;

    /// <summary>
    /// Fraction of the pop animation time that the forward move is scaled to.
    /// </summary>
    static float static_popAnimationCut =0.6666667f;
    static float static_animalSize = 1.2f;


    private float point_goal = 300;
    public  bool isUser;
    public float point_current;
    private float pointAdd;
    private AnswerResult currentAnswerResult;

    /// <summary>
    /// Distance along world x from start to goal; the 13 is replaced by Init.
    /// </summary>
    private float distance_actual = 13;
    private float test_MovedDistance;
    public Sprite sprite_O;
    public Sprite sprite_X;

    float nextAnimaltionTime;

    void Awake()
    {
        transform.localScale = new Vector3(static_animalSize,static_animalSize,static_animalSize);
    }
    void OnEnable()
    {
        // Subscribed only while enabled, and removed again in OnDisable, so a disabled mover
        // ignores button presses.
        LoveContestBtnUIController.instance.AnswerBtnTouched +=CheckAnswerWrapper;
    }

     void OnDisable()
     {
        LoveContestBtnUIController.instance.AnswerBtnTouched -=CheckAnswerWrapper;
     }

     void Start(){
        if(isUser){
            AnimalCommonObjectHolder animalCommonObjectHolder = transform.GetComponentInChildren<AnimalCommonObjectHolder>();
            animalCommonObjectHolder.Render_FloatingUI(AnimalCommonObjectHolder.UI_position.bottom,"You");
        }
     }

    
    /// <summary>
    /// Track length is the goal's world x minus this animal's current world x, so the animal must
    /// already stand at its start line.
    /// </summary>
    public void Init(bool isUser,float point_goal,Vector3 goalPosition,Sprite sprite_O, Sprite sprite_X){
        this.isUser = isUser;
        this.point_goal = point_goal;
        this.sprite_O = sprite_O;
        this.sprite_X =sprite_X;
        distance_actual = goalPosition.x - transform.position.x;

    }

    public void Turn_Problem(){
        // Defaults to Wrong, so an animal that never answers keeps that result.
        currentAnswerResult = AnswerResult.Wrong;
        transform.GetComponent<AnimalFXrender>().faceRenderer.clearFace();
        if(!isUser){
            float aiProbability = UnityEngine.Random.Range(0f,1f);

            // The contest level is clamped to 0..3 for both tables. For example, level 2 gives a
            // 90% chance of a correct answer and a delay between 0.8 and 1.5 s.
            int timeMissClipped = Mathf.Clamp((int)ContestManager.instance.CurrentContestLevel,0,static_AI_timeMiss.Length -1);
            float aiTimeLimit = UnityEngine.Random.Range(0.8f, static_AI_timeMiss[timeMissClipped]);


            int correctRatioClipped = Mathf.Clamp((int)ContestManager.instance.CurrentContestLevel,0, static_AI_correctRatio.Length-1);
            if(aiProbability < static_AI_correctRatio[correctRatioClipped]){
                StartCoroutine(Delayed_AIanswer(aiTimeLimit,LoveContestManager.instance.currentAnswer));
            }else{
                // For a wrong AI answer, PickInt is called with the correct answer before
                // PickRandomInt draws from 0..answerNum-1.
                NoneOverlapRand noneOverlapRand = new NoneOverlapRand();
                noneOverlapRand.InitRandomList(0,LoveContestManager.instance.answerNum-1);
                noneOverlapRand.PickInt(LoveContestManager.instance.currentAnswer);
                int randomWrongAnswer = noneOverlapRand.PickRandomInt();
                StartCoroutine(Delayed_AIanswer(aiTimeLimit,randomWrongAnswer));
            }
        }
        // Auto mode answers for the user, always with the correct answer, after a random delay of
        // up to 1.3 s with a teacher or 1.8 s without.
        if(isUser && ContestManager.instance.autoMode){
            float timeRand;
            if(ContestManager.instance.hasTeacher){
                timeRand = UnityEngine.Random.Range(0f, auto_TimeDelay_teacher);
            }else{
                timeRand = UnityEngine.Random.Range(0f, auto_TimeDelay);
            }
            StartCoroutine(Delayed_AIanswer(timeRand,LoveContestManager.instance.currentAnswer));
        }
    }
     /// <summary>
     /// Shared by AI and auto-mode answers; StopAllCoroutines cancels it if an answer is checked
     /// first.
     /// </summary>
     IEnumerator Delayed_AIanswer(float delayTime,int answernum){
            yield return new WaitForSeconds(delayTime);
              CheckAnswer(answernum);
    }

    public void CheckAnswerWrapper(int answerNum){
        // Button presses count only for the user outside auto mode; AI and auto answers call
        // CheckAnswer directly.
        if(isUser && !ContestManager.instance.autoMode){
            CheckAnswer(answerNum);
        }
    }

    public void CheckAnswer(int answerNum){
        // Cancels any pending delayed answer, and any result sequence or move this component
        // started, so each answer restarts the flow.
        StopAllCoroutines();
        transform.GetComponent<AnimalFXrender>().animalCommonObjectHolder.emoticonUI.OpenSpriteEmoticon(LoveContestManager.instance.answerSpriteList[answerNum],3f);
        nextAnimaltionTime = transform.GetComponent<AnimalMovement>().ToPop();
        // Seconds since the question was shown, read from the caltaRen play clock.
        float responseTime = LoveContestManager.instance.caltaRen.GetCurrentPlayTime() - LoveContestManager.instance.currentAnswerTime;
        // A correct answer scores loveScore, times 1.16 if Great, capped at point_goal divided by
        // static_Goalpoint_multiplier. For example, loveScore 20 gives 23.2 for Great and 20 for
        // Good, below the cap. A slow correct answer scores nothing and counts as Timeout.
        if(LoveContestManager.instance.currentAnswer == answerNum){
            //answer
            if(responseTime<static_Time_Great){
                currentAnswerResult = AnswerResult.Great;
                pointAdd =Mathf.Clamp((float)GetComponent<AnimalStat>().data.loveScore*static_GreatBonus,0,point_goal/LoveContestManager.static_Goalpoint_multiplier);
                point_current += pointAdd;
            }else if(responseTime<static_Time_Good){
                currentAnswerResult = AnswerResult.Good;
                pointAdd =Mathf.Clamp((float)GetComponent<AnimalStat>().data.loveScore,0,point_goal/LoveContestManager.static_Goalpoint_multiplier);
                point_current += pointAdd;
            }else{
                currentAnswerResult = AnswerResult.Timeout;
            }
        }else{
            currentAnswerResult = AnswerResult.Wrong;
        }
        if(isUser){
            SoundManager.instance.PlayFx("fx_loveContest_answer");
            LoveContestBtnUIController.instance.SetBtnsInteractable(false);

        }
        // Started by name; the next CheckAnswer's StopAllCoroutines also stops it.
        StartCoroutine("ResultEventSequence");
    }

    IEnumerator  ResultEventSequence(){
        // Waits a second so the chosen-answer emoticon shows before the result.
        yield return new WaitForSeconds(1f);  
        if(currentAnswerResult == AnswerResult.Good || currentAnswerResult == AnswerResult.Great){
            transform.GetComponent<AnimalFXrender>().faceRenderer.SetFace(FaceType.laugh,true);
            transform.GetComponent<AnimalFXrender>().animalCommonObjectHolder.emoticonUI.OpenAdditionalImage(sprite_O);
            if(isUser){
                if(currentAnswerResult == AnswerResult.Great){
                    transform.GetComponent<AnimalFXrender>().animalCommonObjectHolder.Render_FloatingUI(AnimalCommonObjectHolder.UI_position.top,"Great",pointAdd.ToString("N1"));       
                }else{
                    transform.GetComponent<AnimalFXrender>().animalCommonObjectHolder.Render_FloatingUI(AnimalCommonObjectHolder.UI_position.top,"Good",pointAdd.ToString("N1"));       
                }
            }
            nextAnimaltionTime = transform.GetComponent<AnimalMovement>().ToPop();
            float distanceMove;
            // On reaching the goal the animal moves the rest of the way, with distance_actual
            // measured against localPosition.x. Otherwise the step is the points' share of the
            // track: 30 of 300 points on a 13-unit track moves 1.3 units.
            if(point_current >= point_goal){
                distanceMove = distance_actual - transform.localPosition.x;
            }else{
                distanceMove = pointAdd/point_goal * distance_actual;
            }


            if(isUser){
                LoveContesPointGuageUIController.instance.UpdateUI(point_current);

            }
            test_MovedDistance += distanceMove;
            
            // The second argument is the distance divided by two thirds of the pop time from
            // ToPop; for example, 1.3 units over a 0.9 s pop gives about 2.17.
            StartCoroutine(GetComponent<AnimalMovement>().SmoothMove(transform.position + new Vector3(distanceMove,0,0),distanceMove/(nextAnimaltionTime*static_popAnimationCut)));

        }
        else if(currentAnswerResult == AnswerResult.Wrong || currentAnswerResult == AnswerResult.Timeout){
            transform.GetComponent<AnimalFXrender>().faceRenderer.SetFace(FaceType.sulk,true);
            if(currentAnswerResult == AnswerResult.Wrong){
                transform.GetComponent<AnimalFXrender>().animalCommonObjectHolder.emoticonUI.OpenAdditionalImage(sprite_X);
            }else if(isUser){
                transform.GetComponent<AnimalFXrender>().animalCommonObjectHolder.Render_FloatingUI(AnimalCommonObjectHolder.UI_position.top,"Timeout");       

            }
            // Kept in animationCorutine and run with no delay, returning the animal to idle.
            animationCorutine = DelayedPlayIdleAnimaiton(transform.GetComponent<AnimalMovement>(),0);
            StartCoroutine(animationCorutine);
        }

        // After a second more, a mover whose points have reached the goal resumes the contest
        // sequence.
        yield return new WaitForSeconds(1f);  

        if(point_current >= point_goal){
            LoveContestManager.instance.ResumeContestSequence();
        }
    }
 
    IEnumerator  animationCorutine;

	void Update () {
	}

      IEnumerator DelayedPlayIdleAnimaiton(AnimalMovement animal,float time){
          yield return new WaitForSeconds(time); 
          animal.ToIdle();
    }
}
