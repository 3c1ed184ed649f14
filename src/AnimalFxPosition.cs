/*
 * Copies this object's fx_top marker position onto the parent AnimalFXrender's top anchor and asks
 * it to refresh, both at Start and on each later enable.
 */
using UnityEngine;

public class AnimalFxPosition : MonoBehaviour
{
    public Transform fx_top;

    AnimalFXrender animalFxRender;

    private void Awake()
    {
        animalFxRender = GetComponentInParent<AnimalFXrender>();
    }

    private void Start()
    {
        animalFxRender.transform_fx_top.position = fx_top.position;
        animalFxRender.UpdateFxPositon();
    }
    private void OnEnable()
    {
        animalFxRender.transform_fx_top.position = fx_top.position;
        animalFxRender.UpdateFxPositon();
    }
}
