/*
 * Keeps the first instance in Instance; a later duplicate destroys only its own component.
 */
using UnityEngine;

public class TestSave : MonoBehaviour
{
    public int newInt;
    public int test = 3;
    public static TestSave Instance = null;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this);
        }
    }
    
}
