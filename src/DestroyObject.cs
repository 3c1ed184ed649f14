using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public float time;

    // Start is called before the first frame update
    void Start()
    {
        // Starts counting time seconds from Start; a time of 0 destroys at the end of the frame.
        Destroy(this.gameObject, time);
    }
}
