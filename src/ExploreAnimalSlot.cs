/*
 * Holds a display-only pet in a UI slot. SpawnAnimal loads the pet prefab from Resources by its
 * type name, disables its controller, sets it to UI simulate mode and idle, attaches the
 * common-object prefab, applies saved costume parts and switches its billboards to UI mode. The
 * spawned object and its movement and effect components are exposed through public fields for
 * other code to drive. The talk balloon is toggled separately and starts hidden from Awake.
 */
using UnityEngine;
using UnityEngine.UI;


public class ExploreAnimalSlot : MonoBehaviour {
    [HideInInspector]
    public GameObject animalGO;
    public Transform animalSpawnTransform;

    public GameObject animalTalkBalloon;
    public Text animalTalkBalloonText;

    [HideInInspector]
    public AnimalMovement animalMovement;
    [HideInInspector]
    public AnimalFXrender animalFXrender;
    private void Awake() {
        CloseTalkBalloon();
    }
    public void CloseSlot() {
        gameObject.SetActive(false);
    }

    public void OpenTalkBalloon(string text) {
        animalTalkBalloon.SetActive(true);
        animalTalkBalloonText.text = text;
    }
    public void CloseTalkBalloon() {
        animalTalkBalloon.SetActive(false);
    }

    public void SpawnAnimal(AnimalType animalType, AnimalSaveData animalSaveData) {
        // The previous pet is removed first, so the slot shows only the new one.
        TransformHelper.RemoveAllChild(animalSpawnTransform);
        // The path is "CH/" plus the type name. If no prefab loads, only a warning is logged and
        // the slot stays empty.
        string path = "CH/" + animalType.ToString();
        GameObject animalPrefab = Resources.Load(path) as GameObject;
        if (animalPrefab != null) {
            GameObject copy = Instantiate(animalPrefab, animalSpawnTransform.position, Quaternion.identity);
            copy.transform.SetParent(animalSpawnTransform);
            copy.transform.localPosition = new Vector3(0, 0, 0);
            copy.transform.localScale = new Vector3(110, 110, 110);

            // With the controller disabled, only the setup below drives this copy.
            copy.GetComponent<AnimalController>().enabled = false;
            copy.GetComponent<AnimalStat>().SetSimulateMode(AnimalInviteType.UI);
            copy.GetComponent<AnimalMovement>().ToIdle();

            //CommonObject 생성
            GameObject animalCommonPrefab = Resources.Load("CH/animalCommonPrefab") as GameObject;
            // The common object is parented to the pet and handed to its AnimalFXrender.
            GameObject animalCommonInstance = Instantiate(animalCommonPrefab, Vector3.zero, Quaternion.identity);
            animalCommonInstance.transform.SetParent(copy.transform);
            animalCommonInstance.transform.localPosition = Vector3.zero;
            copy.GetComponent<AnimalFXrender>().SetAnimalCommonObjectHolder(animalCommonInstance.GetComponent<AnimalCommonObjectHolder>());
            animalGO = copy;


            //착장값 받아 적용
            if (animalSaveData != null) {
                // Costumes are applied only when save data is given and the pet has a CostumeSet.
                // With null save data the prefab's default look stays.
                CostumeSet costumeSet = animalGO.GetComponent<CostumeSet>();
                if (costumeSet != null) {
                    animalGO.GetComponent<CostumeSet>().SetCostumePartsByCostumePartSaveData(animalSaveData.costumeParts);
                }
                
            }
            //빌보드 설정 Camera.main 제거
            CameraBillboard[] billboardArray = copy.GetComponentsInChildren<CameraBillboard>();
            // Every billboard in the hierarchy, including those under the common object, is put in
            // UI mode.
            for (int i = 0; i < billboardArray.Length; i++)
                billboardArray[i].UImode = true;

            // These references are updated only on a successful spawn.
            animalMovement = animalGO.GetComponent<AnimalMovement>();
            animalFXrender = animalGO.GetComponent<AnimalFXrender>();
        } else
            Debug.LogWarning("animalInstance가 없습니다" + animalType.ToString());
    }
}
