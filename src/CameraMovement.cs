/*
 * Moves this object by fixed steps. moveLeft and moveRight shift x by cageOffset_X, and moveUp and
 * moveDown shift z by cageOffset_Z, leaving the other axes unchanged. Steps add up, so two
 * moveRight calls from x = 0 with the default 10 reach x = 20.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public float cageOffset_X = 10;
    public float cageOffset_Z = 10;

    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() { }

    public void moveLeft()
    {
        transform.position = new Vector3(transform.position.x - cageOffset_X , transform.position.y , transform.position.z);
    }

    public void moveRight()
    {
        transform.position = new Vector3(transform.position.x + cageOffset_X, transform.position.y, transform.position.z);
    }

    public void moveUp()
    {
        transform.position = new Vector3(transform.position.x , transform.position.y, transform.position.z + cageOffset_Z);
    }

    public void moveDown()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - cageOffset_Z);
    }
}
