/*
 * Drives one animal's on-screen behaviour: each state method stops any running move, shows either
 * the front or the side child, plays a named Animator state and returns how long the caller should
 * let that state run. Walking runs the SmoothMove coroutine, and the smoothMove field holds it so
 * the next state call can stop it first. Jump walking only precomputes moveSpeedJump, and the move
 * clip's animation events start and stop the coroutine hop by hop. Facing is the sign of
 * animalParent's x scale, which turn sets and LateUpdate reapplies every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AnimalMovement : MonoBehaviour
{
    /// <summary>
    /// Parent of front, resolved in Awake; its x scale is flipped to face left or right.
    /// </summary>
    GameObject animalParent;
    public GameObject front;
    public GameObject side;

    /// <summary>
    /// Last coroutine started here; every state change stops it through SafeStopCoroutine.
    /// </summary>
    IEnumerator smoothMove;

    public enum LookingDirection
    {
        left,
        right
    }
    public LookingDirection defaultLookingDirection;
    public LookingDirection currentLookingDirection;

    public bool isJumpMove;
    public bool ani_happy_use_front = true;
    public bool ani_skill_use_front = true;

    Animator animator;
    /// <summary>
    /// Per-hop speed set by ToMoveDirectionSpeed and read by AnimationEventJumpStart.
    /// </summary>
    float moveSpeedJump;

    /// <summary>
    /// Filled in Awake by clip name; a clip missing from the controller stays null, and reading its
    /// length then throws.
    /// </summary>
    AnimationClip AC_move;
    AnimationClip AC_idle;
    AnimationClip AC_idle2;
    AnimationClip AC_happy;
    AnimationClip AC_eat;
    AnimationClip AC_pop;
    AnimationClip AC_skill;
    AnimationClip AC_rhythm;

    [HideInInspector]
    public int min_idleTurn = 1;
    public int max_idleTurn = 3;

    /// <summary>
    /// Target of the current move, kept so each jump hop can resume towards the same point.
    /// </summary>
    private Vector3 DestPosition;
    public float moveSpeed = 1f;
    public float moveSpeedRatio = 1f;
    public float minMoveDist = 0.5f;
    public float maxMoveDist = 2f;

    LayerMask blockingLayer;


    void Awake()
    {
        animator = GetComponent<Animator>();

        blockingLayer = 1 << LayerMask.NameToLayer("blockingLayer");
        // init look direction
        currentLookingDirection = defaultLookingDirection;
        // front must already be assigned in the Inspector, because Awake reads its parent.
        animalParent = front.transform.parent.gameObject;
        animalParent.transform.localEulerAngles = new Vector3(35, 0, 0);

        // Matching is by exact clip name; clips with other names are ignored.
        foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
        {
            if (clip.name == "move") AC_move = clip;
            else if (clip.name == "idle") AC_idle = clip;
            else if (clip.name == "idle2") AC_idle2 = clip;
            else if (clip.name == "happy") AC_happy = clip;
            else if (clip.name == "eat") AC_eat = clip;
            else if (clip.name == "pop") AC_pop = clip;
            else if (clip.name == "skill") AC_skill = clip;
            if (clip.name == "rhythm") AC_rhythm = clip;
        }

        // Body and hat inactive
        front.SetActive(false);
        side.SetActive(false);

    }

    // Use this for initialization
    void Start()
    {
    }

    public float ToGag(float gagTime)
    {
        SafeStopCoroutine(smoothMove);
        front.SetActive(ani_skill_use_front);
        side.SetActive(!ani_skill_use_front);
        animator.Play("skill", 0, 0);
        // Rounds to whole skill loops, e.g. gagTime 2.6 with a 1 s clip gives 3 loops and returns
        // 3.0; under half a loop gives 0.
        int count = Mathf.RoundToInt(gagTime / AC_skill.length);
        return count * AC_skill.length;
    }

    /// <summary>
    /// Same as ToGag: the requested time is rounded to whole skill loops.
    /// </summary>
    public float ToInvent(float inventTime)
    {
        SafeStopCoroutine(smoothMove);
        front.SetActive(ani_skill_use_front);
        side.SetActive(!ani_skill_use_front);
        animator.Play("skill", 0, 0);
        int count = Mathf.RoundToInt(inventTime / AC_skill.length);
        return count * AC_skill.length;
    }

    public void ToHoldUp()
    {
        SafeStopCoroutine(smoothMove);
        // Kept in smoothMove, so the next state's SafeStopCoroutine(smoothMove) stops it before
        // it plays happy over that state.
        smoothMove = HoldupAndDragAnimSequence();
        StartCoroutine(smoothMove);
    }

    /// <summary>
    /// Plays pop on layer 0 and holdUp on layer 1, waits one pop length of game time, then switches
    /// layer 0 to happy.
    /// </summary>
    IEnumerator HoldupAndDragAnimSequence()
    {
        front.SetActive(ani_happy_use_front);
        side.SetActive(!ani_happy_use_front);
        animator.Play("pop", 0, 0);
        animator.Play("holdUp", 1, 0);
        float elaspedTime = 0;

        // end of animation
        while (elaspedTime < AC_pop.length)
        {
            elaspedTime += Time.deltaTime;
            yield return null;
        }

        animator.Play("happy", 0, 0);
    }

    /// <summary>
    /// Always uses the front view, and plays holdDown on layer 1 alongside pop.
    /// </summary>
    public float ToHoldDown()
    {
        SafeStopCoroutine(smoothMove);
        front.SetActive(true);
        side.SetActive(false);
        animator.Play("pop", 0, 0);
        animator.Play("holdDown", 1, 0);
        return AC_pop.length;
    }

    /// <summary>
    /// Scales every layer; ToPop, ToRhythm and ToHappy reset it to 1.
    /// </summary>
    public void SetAnimationSpeed(float speed)
    {
        animator.speed = speed;
    }

    public float ToTalk()
    {
        SafeStopCoroutine(smoothMove);
        front.SetActive(true);
        side.SetActive(false);
        animator.Play("pop", 0, 0);
        return AC_pop.length;
    }

    public float ToMovePosition(Vector3 DestPosition, bool avoidCollision)
    {
        Vector3 direction = DestPosition - transform.position;
        return ToMoveDirection(direction, avoidCollision);
    }

    /// <summary>
    /// Uses the Inspector moveSpeed.
    /// </summary>
    public float ToMoveDirection(Vector3 direction, bool avoidCollision)
    {
        return ToMoveDirectionSpeed(direction, avoidCollision, moveSpeed);
    }

    public float ToMovePositionSpeed(Vector3 DestPosition, bool avoidCollision, float speed)
    {
        Vector3 direction = DestPosition - transform.position;
        return ToMoveDirectionSpeed(direction, avoidCollision, speed);
    }

    /// <summary>
    /// Returns the expected travel time, distance divided by speed, e.g. 3 units at speed 1.5 gives
    /// 2 s.
    /// </summary>
    public float ToMoveDirectionSpeed(Vector3 direction, bool avoidCollision, float speed)
    {
        SafeStopCoroutine(smoothMove);
        DestPosition = direction + transform.position;
        if (avoidCollision)
        {
            // Standing under a blocking collider sends the animal to the midpoint of its parent
            // and itself, e.g. parent at (0,0,0) and animal at (4,0,2) gives (2,0,1); direction is
            // not recomputed here, so facing and the returned time use the requested direction.
            if (AmIonBlockingCollision())
            {
                Debug.Log("Animal is on BlockingBox. Back to originPosition");
                DestPosition = transform.parent.position * 0.5f + transform.position * 0.5f;
            }
            else
            {
                RaycastHit hit;
                // A blocked straight path is replaced by random points within maxMoveDist on the
                // horizontal plane at the current height.
                if (Physics.Linecast(transform.position, DestPosition, out hit, blockingLayer))
                {
                    var tryCount = 1;
                    do
                    {

                        Vector2 random = UnityEngine.Random.insideUnitCircle * maxMoveDist;
                        DestPosition = new Vector3(transform.position.x + random.x, transform.position.y, transform.position.z + random.y);

                        tryCount++;
                        // After 100 random picks the last one is kept even if its path is still
                        // blocked.
                        if (tryCount > 100)
                        {
                            Debug.LogWarning("Can't find new posion without collision. " + DestPosition);
                            break;
                        }
                    } while (Physics.Linecast(transform.position, DestPosition, out hit, blockingLayer));

                    direction = DestPosition - transform.position;
                }
            }
        }

        // look correct direction
        if (direction.x < 0) turn(LookingDirection.left);
        else if (direction.x >= 0) turn(LookingDirection.right);

        front.SetActive(false);
        side.SetActive(true);
        animator.Play("move", 0, 0);



        if (isJumpMove)
        {
            // The move clip must have at least two events; the hop window is the time between the
            // first two.
            var jumpTime = AC_move.events[1].time - AC_move.events[0].time;
            if (jumpTime < 0)
            {
                Debug.LogError("점프 애니메이션 시간이 0보자 작습니다. event 시간에 문제가 있습니다.");
            }
            // Speed during each hop is set so the hops cover the whole distance, e.g. 4 units, 1 s
            // clip, speed 1 gives 4 hops; with a 0.5 s jump window that is 2 units/s. A distance
            // under half a hop still takes one hop.
            int jumpCount = Mathf.Max(1, Mathf.RoundToInt(direction.magnitude / (AC_move.length * speed)));
            moveSpeedJump = direction.magnitude / (jumpCount * jumpTime);
            // No coroutine starts here; motion happens only between the jump events.
            return direction.magnitude / speed;
        }


        smoothMove = SmoothMove(DestPosition, speed);

        StartCoroutine(smoothMove);
        return (direction.magnitude / speed);
    }

    public bool AmIonBlockingCollision()
    {
        RaycastHit hit;
        // Casts from 5 units above straight down to the animal; any blocking-layer collider in
        // between counts.
        if (Physics.Linecast(new Vector3(transform.position.x, transform.position.y + 5f, transform.position.z), transform.position, out hit, blockingLayer))
        {
            return true;
        }
        return false;
    }


    public float ToMove()
    {
        // Picks a random offset within maxMoveDist and stretches short ones to minMoveDist, e.g.
        // (0.3, 0) with minimum 0.5 becomes (0.5, 0); an exact zero draw stays zero after
        // Normalize.
        Vector2 random = UnityEngine.Random.insideUnitCircle * maxMoveDist;
        if (random.magnitude < minMoveDist)
        {
            random.Normalize();
            random *= minMoveDist;
        }
        return ToMoveDirection(new Vector3(random.x, 0f, random.y), true);
    }

    /// <summary>
    /// Each hop restarts SmoothMove towards the same DestPosition at moveSpeedJump.
    /// </summary>
    public void AnimationEventJumpStart()
    {
        SafeStopCoroutine(smoothMove);
        smoothMove = SmoothMove(DestPosition, moveSpeedJump);
        StartCoroutine(smoothMove);
    }

    /// <summary>
    /// Stops the hop, so the animal only travels inside each jump window.
    /// </summary>
    public void AnimationEventJumpEnd()
    {
        SafeStopCoroutine(smoothMove);
    }

    public float ToPop()
    {
        SafeStopCoroutine(smoothMove);
        animator.speed = 1f;
        animator.Play("pop", 0, 0);
        front.SetActive(true);
        side.SetActive(false);
        return AC_pop.length;
    }

    /// <summary>
    /// Runs on layer 1 and leaves any move on layer 0 running.
    /// </summary>
    public float ToRhythm()
    {
        animator.speed = 1f;
        animator.Play("rhythm", 1, 0);
        return AC_rhythm.length;
    }

    public float ToHappy()
    {
        SafeStopCoroutine(smoothMove);
        animator.speed = 1f;
        animator.Play("happy", 0, 0);
        front.SetActive(ani_happy_use_front);
        side.SetActive(!ani_happy_use_front);
        return AC_happy.length;
    }

    public void ToPetStart()
    {
        // Avoids restarting happy when layer 0 is already playing it.
        if (animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "happy")
        {
            SafeStopCoroutine(smoothMove);
            animator.Play("happy", 0, 0);
            front.SetActive(ani_happy_use_front);
            side.SetActive(!ani_happy_use_front);
        }
    }

    public void ToPetProgress(float progess)
    {
    }

    public void ToPetEnd()
    {
    }

    public float ToEat()
    {
        SafeStopCoroutine(smoothMove);
        animator.Play("eat", 0, 0);
        front.SetActive(true);
        side.SetActive(false);
        return AC_eat.length;
    }

    public float ToIdle()
    {
        // Rebind resets the Animator to its default state before idle is chosen.
        animator.Rebind();

        turn(currentLookingDirection);
        SafeStopCoroutine(smoothMove);
        front.SetActive(true);
        side.SetActive(false);
        if (animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "idle")
        {
            animator.Play("idle", 0, 0);
        }
        // Random.Range with ints excludes the maximum, so 1 and 3 give one or two idle loops.
        return AC_idle.length * UnityEngine.Random.Range(min_idleTurn, max_idleTurn);
    }

    public float ToIdle2()
    {
        turn(currentLookingDirection);
        SafeStopCoroutine(smoothMove);
        front.SetActive(true);
        side.SetActive(false);
        if (animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "idle2")
        {
            animator.Play("idle2", 0, 0);
        }
        return AC_idle2.length;
    }

    /// <summary>
    /// Disabling the Animator freezes the idle pose until Resume re-enables it.
    /// </summary>
    public void PauseAtIdle()
    {
        front.SetActive(true);
        side.SetActive(false);
        turn(currentLookingDirection);
        SafeStopCoroutine(smoothMove);
        animator.Play("idle", 0, 0);
        animator.enabled = false;
    }

    public void Resume()
    {
        animator.enabled = true;
    }

    public void faceEachOther(GameObject other)
    {
        // Places this animal 2.4 units to its current side of other, on other's y and z, e.g. this
        // x=1 and other x=5 put this at x=2.6 facing right and other facing left.
        float boxSizeX = 2.4f;
        var otherPos = other.transform.position;
        if (transform.position.x < otherPos.x)
        {
            otherPos.x -= boxSizeX;
            turn(LookingDirection.right);
            other.GetComponent<AnimalMovement>().turn(LookingDirection.left);
        }
        else
        {
            otherPos.x += boxSizeX;
            turn(LookingDirection.left);
            other.GetComponent<AnimalMovement>().turn(LookingDirection.right);
        }
        transform.position = otherPos;
    }

    public void LookAt(GameObject other)
    {
        var otherPos = other.transform.position;
        // Requires a BoxCollider on front's parent; its width decides how close is too close.
        float boxSizeX = front.transform.parent.GetComponent<BoxCollider>().size.x;
        if (transform.position.x < otherPos.x)
        {
            turn(LookingDirection.right);
            // Only when closer than half the box width is the animal pushed back to exactly that
            // gap.
            if (Mathf.Abs(otherPos.x - transform.position.x) < boxSizeX / 2f)
            {
                // if target is too close, move away target
                transform.position = new Vector3(otherPos.x - boxSizeX / 2f, transform.position.y, transform.position.z);
            }
        }
        else
        {
            turn(LookingDirection.left);
            if (Mathf.Abs(otherPos.x - transform.position.x) < boxSizeX / 2f)
            {
                // if target is too close, move away target
                transform.position = new Vector3(otherPos.x + boxSizeX / 2f, transform.position.y, transform.position.z);
            }
        }
    }


    /// <summary>
    /// Runs after animation evaluation, so animalParent's x scale matches currentLookingDirection
    /// when drawn.
    /// </summary>
    void LateUpdate()
    {
        // animal looking
        turn(currentLookingDirection);
    }

    /// <summary>
    /// The x scale is +1 when the requested direction equals defaultLookingDirection and -1
    /// otherwise; y and z are kept.
    /// </summary>
    public void turn(LookingDirection direction)
    {
        if (direction == LookingDirection.left)
        {
            if (defaultLookingDirection == LookingDirection.left)
                animalParent.transform.localScale = new Vector3(1f, animalParent.transform.localScale.y, animalParent.transform.localScale.z);
            else
                animalParent.transform.localScale = new Vector3(-1f, animalParent.transform.localScale.y, animalParent.transform.localScale.z);
        }
        else
        {
            if (defaultLookingDirection == LookingDirection.left)
                animalParent.transform.localScale = new Vector3(-1f, animalParent.transform.localScale.y, animalParent.transform.localScale.z);
            else
                animalParent.transform.localScale = new Vector3(1f, animalParent.transform.localScale.y, animalParent.transform.localScale.z);
        }
        currentLookingDirection = direction;
    }


    public IEnumerator SmoothMove(Vector3 end, float speed)
    {
        // MoveTowards never overshoots and lands exactly on end, so the loop ends on arrival.
        while (Vector3.Distance(transform.position, end) > float.Epsilon)
        {
            transform.position = Vector3.MoveTowards(transform.position, end, speed * Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// smoothMove is null before the first coroutine starts.
    /// </summary>
    public void SafeStopCoroutine(IEnumerator coroutine)
    {
        if (coroutine != null)
            StopCoroutine(coroutine);
    }
}
