/*
 * Moves a decorative bee along a given path for a set time, then calls the supplied callback and
 * destroys the bee's object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisplayBeeController : MonoBehaviour
{

    public GameObject beeGameObject;

    Transform[] path;
    float flyTime;
    bool headingLeft;
    IEnumerator flyCoroutine;

    public void OnBacktoHiveEvent()
    {
    }

    public void Set(Transform hivePosition, Transform[] path, float flyTime, bool headingLeft, System.Action destroyed)
    {
        this.path = path;
        this.flyTime = flyTime;

        flyCoroutine = Play_fly(destroyed);
        StartCoroutine(flyCoroutine);

        if(!headingLeft)
        {
            // Mirrors the sprite horizontally by negating its x scale when the bee is not heading
            // left.
            beeGameObject.transform.localScale = new Vector3( - beeGameObject.transform.localScale.x, beeGameObject.transform.localScale.y, beeGameObject.transform.localScale.z);
        }

    }

    IEnumerator Play_fly(System.Action destroyed)
    {
        gameObject.MoveTo(path, flyTime, 0f, EaseType.linear);
        yield return new WaitForSeconds(flyTime);

        // The callback runs before the object is destroyed.
        destroyed();
        Destroy(gameObject);
    }

}
