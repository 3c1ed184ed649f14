/*
 * Builds the settings UI of the main scene in code and wires it into controllers that the scene
 * builder has already created. Each controller gets a hidden panel under its own object, a named
 * child for each control it reads, and listeners for some of its buttons. Settings looks up each
 * controller with scene.Get and passes the settings menu and the system message to SettingsBuild,
 * whose Panel and SystemMessage the platform scene reuses. Because these fields are set here, a
 * later SceneBuilder.Fill skips them and leaves them as built.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The settings part of the main scene: the settings menu (toggles, language list, buttons), the notice,
    /// the credits, the system message, the hold-down ring, and the debug menu (SRDebugger's options panel).</summary>
    public static partial class MainScene
    {
        static partial void Settings(SceneBuilder scene)
        {
            // Get returns null for a type that was never added to the builder, so each lookup here
            // assumes its controller was added; if not, the first field access on it throws.
            SettingsBuild.Menu(scene.Get<SettingMenuUIController>());
            NoticeUIController notice = scene.Get<NoticeUIController>();
            notice.noticeUI = SettingsBuild.Panel(notice.transform, "noticeUI");
            notice.noticeText = SceneBuilder.Child<Text>(notice.noticeUI.transform, "noticeText");
            notice.noMoreNoticeTodayToggle = SceneBuilder.Child<Toggle>(notice.noticeUI.transform, "noMoreNoticeTodayToggle");
            // The close button is not stored in any field: this listener is the only link from the
            // button to Close.
            SceneBuilder.Child<Button>(notice.noticeUI.transform, "closeBtn").onClick.AddListener(notice.Close);
            CreditUIController credit = scene.Get<CreditUIController>();
            credit.creditUI = SettingsBuild.Panel(credit.transform, "creditUI");
            credit.scrollRect = SceneBuilder.Child<ScrollRect>(credit.creditUI.transform, "scrollRect");
            SettingsBuild.SystemMessage(scene.Get<CentralSystemMessageUIcontroller>());
            HoldDownUIController hold = scene.Get<HoldDownUIController>();
            hold.holdDownUI = SettingsBuild.Panel(hold.transform, "holdDownUI");
            hold.circleImage = SceneBuilder.Child<Image>(hold.holdDownUI.transform, "circleImage");
            hold.lockIcon = SceneBuilder.Child(hold.holdDownUI.transform, "lockIcon");
            // The debug options panel gets its own object outside the builder, so Get cannot find
            // it and Fill never touches its fields.
            new GameObject("SRDebug").AddComponent<SRDebugger.OptionsPanel>().options = SROptions.Current;
        }
    }

    /// <summary>Builders for the settings part's objects, shared with the platform scene.</summary>
    static class SettingsBuild
    {
        /// <summary>A hidden panel that its controller opens.</summary>
        public static GameObject Panel(Transform parent, string name)
        {
            // The panel is deactivated as soon as it is created, so it and every child added under
            // it later stay hidden until something activates the panel.
            GameObject go = SceneBuilder.Child(parent, name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// No listener is attached here, unlike the notice and menu close buttons; the close button
        /// is only stored in the controller's field.
        /// </summary>
        public static void SystemMessage(CentralSystemMessageUIcontroller c)
        {
            c.centralSystemMessageUI = Panel(c.transform, "centralSystemMessageUI");
            c.messageText = SceneBuilder.Child<Text>(c.centralSystemMessageUI.transform, "messageText");
            c.closeBtn = SceneBuilder.Child<Button>(c.centralSystemMessageUI.transform, "closeBtn");
        }

        /// <summary>The settings menu: every control under its panel; a language slot is a toggle with a label.</summary>
        public static void Menu(SettingMenuUIController s)
        {
            s.SettingMenuUI = Panel(s.transform, "SettingMenuUI");
            Transform ui = s.SettingMenuUI.transform;
            s.version = SceneBuilder.Child<Text>(ui, "version");
            s.bgmToggle = SceneBuilder.Child<Toggle>(ui, "bgmToggle");
            s.fxSoundToggle = SceneBuilder.Child<Toggle>(ui, "fxSoundToggle");
            s.alamToggle = SceneBuilder.Child<Toggle>(ui, "alamToggle");
            s.alamToggle_morning = SceneBuilder.Child<Toggle>(ui, "alamToggle_morning");
            s.preventLeftUIHideToggle = SceneBuilder.Child<Toggle>(ui, "preventLeftUIHideToggle");
            s.batterySaveModeToggle = SceneBuilder.Child<Toggle>(ui, "batterySaveModeToggle");
            s.giveMealOnPlayToggle = SceneBuilder.Child<Toggle>(ui, "giveMealOnPlayToggle");
            // languageSelectList is the toggle group's own transform, so both fields refer to the
            // same object.
            s.languageToggleGroup = SceneBuilder.Child<ToggleGroup>(ui, "languageSelectList");
            s.languageSelectList = s.languageToggleGroup.transform;
            // The slot template is built inside the Engine.Asset factory, not under the menu
            // panel: a RectTransform, a Toggle and a Text child named label.
            s.languageSlot = Engine.Asset(() =>
            {
                var slot = new GameObject("languageSlot");
                slot.AddComponent<RectTransform>();
                slot.AddComponent<Toggle>();
                SceneBuilder.Child<Text>(slot.transform, "label");
                return slot;
            });
            s.cloudSave = SceneBuilder.Child<Button>(ui, "cloudSave");
            s.cloudLoad = SceneBuilder.Child<Button>(ui, "cloudLoad");
            s.couponBtn = SceneBuilder.Child<Button>(ui, "couponBtn");
            s.cafeBtn = SceneBuilder.Child<Button>(ui, "cafeBtn");
            s.faceBookBtn = SceneBuilder.Child<Button>(ui, "faceBookBtn");
            s.reviewBtn = SceneBuilder.Child<Button>(ui, "reviewBtn");
            s.creditBtn = SceneBuilder.Child<Button>(ui, "creditBtn");
            s.loadStringSheetBtn = SceneBuilder.Child<Button>(ui, "loadStringSheetBtn");
            // Only the string-sheet and close buttons get listeners here; every other button is
            // just stored in a field of the controller.
            s.loadStringSheetBtn.onClick.AddListener(s.StartLoadingStringSheetFromWeb);
            s.surveyBtn = SceneBuilder.Child<Button>(ui, "surveyBtn");
            s.loadStringSheetMSG = SceneBuilder.Child<Text>(ui, "loadStringSheetMSG");
            SceneBuilder.Child<Button>(ui, "closeBtn").onClick.AddListener(s.Close);
        }
    }
}
