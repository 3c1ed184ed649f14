/*
 * Gives the contest-level picker a hidden SelectWindowUI and a SelectSlotParent inside it when
 * they are missing, sets its contest slot prefab, and adds a title slot whose icon list holds
 * "stat_" plus each ContestType name.
 */
using System.Linq;
using UnityEngine;

namespace Start
{
    public static partial class MainScene
    {
        /// <summary>The contest-level picker: its window and the level slot prefab.</summary>
        static partial void Contests(SceneBuilder scene)
        {
            ExploreAndContestSelectUIController select = scene.Get<ExploreAndContestSelectUIController>();
            // An existing window is kept and is not hidden again here.
            if (select.SelectWindowUI == null)
            {
                select.SelectWindowUI = SceneBuilder.Child(select.transform, "SelectWindowUI");
                select.SelectWindowUI.SetActive(false);
            }
            // The slot parent goes under the window, whether it was made here or already set.
            if (select.SelectSlotParent == null) select.SelectSlotParent = SceneBuilder.Child(select.SelectWindowUI.transform, "SelectSlotParent").transform;
            select.ContestSlotPrefab = Engine.Asset(ContestBuild.ContestSlot);
            // The window's title: the contest's icon and name.
            ContestScheduleSlotSmall title = SceneBuilder.Child<ContestScheduleSlotSmall>(select.SelectWindowUI.transform, "contestTitle");
            title.statSpriteList = ScriptableObject.CreateInstance<ScriptableObjectSpriteList>();
            title.statSpriteList.spriteList = System.Enum.GetNames(typeof(ContestType)).Select(c => new Sprite { name = "stat_" + c }).ToList();
            title.contestIconImage = SceneBuilder.Child<UnityEngine.UI.Image>(title.transform, "contestIconImage");
            title.title = SceneBuilder.Child<UnityEngine.UI.Text>(title.transform, "title");
        }
    }
}
