using System.Collections;
using UnityEngine;

/// <summary>
/// An invent-contest bee: flies its waypoint path, then dives at the target animal and stings it
/// (a bump mark) unless the player taps it away first.
/// </summary>
public class BeeController : MonoBehaviour
{
    public GameObject beeGameObject;
    public static float STING_DISTANCE = 0.3f;

    Transform target;
    Transform[] path;
    float pathSpeed;
    float attackSpeed;
    IEnumerator flyCoroutine;

    /// <summary>Speeds are in units per second; bees other than the original-speed ones vary by up to 20%.</summary>
    public void Set(Transform target, Transform[] path, float pathSpeed, float attackSpeed, bool headingLeft, bool isOriginalSpeed)
    {
        this.target = target;
        this.path = path;
        this.pathSpeed = pathSpeed;
        this.attackSpeed = attackSpeed;
        if (!isOriginalSpeed)
        {
            float variation = Random.Range(0.8f, 1.2f);
            this.pathSpeed *= variation;
            this.attackSpeed *= variation;
        }

        if (!headingLeft && beeGameObject != null)
        {
            beeGameObject.transform.localScale = new Vector3(-beeGameObject.transform.localScale.x, beeGameObject.transform.localScale.y, beeGameObject.transform.localScale.z);
        }

        flyCoroutine = Fly();
        StartCoroutine(flyCoroutine);
    }

    IEnumerator Fly()
    {
        foreach (Transform waypoint in path)
        {
            while (Vector3.Distance(transform.position, waypoint.position) > 0.01f)
            {
                transform.position = Vector3.MoveTowards(transform.position, waypoint.position, pathSpeed * Time.deltaTime);
                yield return null;
            }
        }

        while (Vector3.Distance(transform.position, target.position) > STING_DISTANCE)
        {
            transform.position = Vector3.MoveTowards(transform.position, target.position, attackSpeed * Time.deltaTime);
            yield return null;
        }

        Sting();
    }

    void Sting()
    {
        BumpMark bumpMark = target.GetComponentInParent<BumpMark>();
        if (bumpMark != null)
        {
            bumpMark.StartBeeStingAction();
        }
        Destroy(gameObject);
    }

    /// <summary>The player's tap drives the bee away before it stings.</summary>
    public void Touched()
    {
        StopCoroutine(flyCoroutine);
        SoundManager.instance.PlayFx("fx_UI_btn_002");
        Destroy(gameObject);
    }

    void OnMouseDown()
    {
        Touched();
    }
}
