using UnityEngine;

namespace Start
{
    public static partial class MainScene
    {
        /// <summary>The contest-level picker: its window and the level slot prefab.</summary>
        static partial void Contests(SceneBuilder scene)
        {
            ExploreAndContestSelectUIController select = scene.Get<ExploreAndContestSelectUIController>();
            if (select.SelectWindowUI == null)
            {
                select.SelectWindowUI = SceneBuilder.Child(select.transform, "SelectWindowUI");
                select.SelectWindowUI.SetActive(false);
            }
            if (select.SelectSlotParent == null) select.SelectSlotParent = SceneBuilder.Child(select.SelectWindowUI.transform, "SelectSlotParent").transform;
            select.ContestSlotPrefab = Engine.Asset(ContestBuild.ContestSlot);
        }
    }
}
