/*
 * Singleton window that lists one ContestLevelSelectSlot for each entry of
 * ContestManager.contestLevelLock for a chosen contest type. The slots call close when a contest
 * is started.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Events;

public class ExploreAndContestSelectUIController : MonoBehaviour {
    public static ExploreAndContestSelectUIController instance;

    public GameObject SelectWindowUI;
    public GameObject ExploreSlotPrefab;
    public GameObject ContestSlotPrefab;
    public Transform SelectSlotParent;

    /// <summary>
    /// The first instance is kept. A later duplicate destroys only this component, not its
    /// GameObject.
    /// </summary>
    private void Awake() {
        if (instance == null) instance = this;
        else if (instance != this)
            Destroy(this);
    }
    #region 대회선택
    public void OpenContestLevels(ContestType contestType) {
        SelectWindowUI.SetActive(true);
        // Old slots are cleared first so the list does not grow each time it opens.
        TransformHelper.RemoveAllChild(SelectSlotParent);
        for (int i = 0; i < ContestManager.contestLevelLock.Length; i++) {
            GameObject go = Instantiate(ContestSlotPrefab);
            go.transform.SetParent(SelectSlotParent);
            // SetParent keeps world scale by default, so local scale is reset. The loop index
            // becomes the level, so the first slot is level 0.
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.GetComponent<ContestLevelSelectSlot>().Set(contestType, i);
        }
    }
    #endregion

    public void close() {
        SelectWindowUI.SetActive(false);
    }
}
