/*
 * Shows bee sting reactions on an animal: a sad face, a pop move and one more bump mark, then
 * after two seconds a cleared face and a return to the invent move. The sting sequence runs when
 * StartBeeStingAction is called, either directly or from the AI loop, which waits three seconds
 * and then rolls a 5% chance every half second. Starting a sequence cancels any sequence already
 * in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BumpMark : MonoBehaviour
{

    public GameObject[] bumpMark;

    AnimalFXrender animalfxRender;
    AnimalMovement animalMovement;

    int currentBumpNum;
    float randomResult;
    float currentCryTime;

    IEnumerator beeStingSequenceCoroutine;
    IEnumerator beeStingAICoroutine;

    private void Awake()
    {
        currentBumpNum = 0;
        foreach (GameObject go in bumpMark) go.SetActive(false);
    }

    public void AddBump()
    {
        // Marks appear in array order, and calls made after all of them are shown are ignored.
        if(currentBumpNum < bumpMark.Length)
        {
            bumpMark[currentBumpNum].SetActive(true);
            currentBumpNum++;
        }

    }

    /// <summary>
    /// The sting sequence uses both components, so it relies on them being fetched here first.
    /// </summary>
    void Start()
    {
        animalfxRender = GetComponent<AnimalFXrender>();
        animalMovement = GetComponent<AnimalMovement>();
    }

    public void StartBeeStingAction()
    {
        if(beeStingSequenceCoroutine != null) StopCoroutine(beeStingSequenceCoroutine);

        beeStingSequenceCoroutine = BeeStingSequence();
        StartCoroutine(beeStingSequenceCoroutine);
    }

    public void EndBeeStingAction()
    {
        if (beeStingSequenceCoroutine != null) StopCoroutine(beeStingSequenceCoroutine);
    }


    public void Start_BeeStingAI()
    {
        if (beeStingAICoroutine != null) StopCoroutine(beeStingAICoroutine);
        
        beeStingAICoroutine = BeeStingAI();
        StartCoroutine(beeStingAICoroutine);
    }

    public void End_BeeStingAI()
    {
        if (beeStingAICoroutine != null) StopCoroutine(beeStingAICoroutine);
    }

    IEnumerator BeeStingAI()
    {
        yield return new WaitForSeconds(3.0f);
        while (true)
        {
            randomResult = Random.Range(0.0f, 1.0f);
            if (randomResult < 0.05f)
            {
                StartBeeStingAction();
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator BeeStingSequence()
    {
        animalfxRender.faceRenderer.SetFace(FaceType.sad, true);
        animalMovement.ToPop();
        AddBump();

        currentCryTime = 0;
        // Counts scaled frame time, so the cry lasts about two seconds of game time.
        while(currentCryTime < 2.0f)
        {
            currentCryTime += Time.deltaTime;
            yield return null;
        }

        currentCryTime = 0;
        animalfxRender.faceRenderer.clearFace();
        animalMovement.ToInvent(100f);
    }

}
