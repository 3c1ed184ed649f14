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
            SettingsBuild.Menu(scene.Get<SettingMenuUIController>());
            NoticeUIController notice = scene.Get<NoticeUIController>();
            notice.noticeUI = SettingsBuild.Panel(notice.transform, "noticeUI");
            notice.noticeText = SettingsBuild.Ui<Text>(notice.noticeUI.transform, "noticeText");
            notice.noMoreNoticeTodayToggle = SettingsBuild.Ui<Toggle>(notice.noticeUI.transform, "noMoreNoticeTodayToggle");
            SettingsBuild.Ui<Button>(notice.noticeUI.transform, "closeBtn").onClick.AddListener(notice.Close);
            CreditUIController credit = scene.Get<CreditUIController>();
            credit.creditUI = SettingsBuild.Panel(credit.transform, "creditUI");
            credit.scrollRect = SettingsBuild.Ui<ScrollRect>(credit.creditUI.transform, "scrollRect");
            SettingsBuild.SystemMessage(scene.Get<CentralSystemMessageUIcontroller>());
            HoldDownUIController hold = scene.Get<HoldDownUIController>();
            hold.holdDownUI = SettingsBuild.Panel(hold.transform, "holdDownUI");
            hold.circleImage = SettingsBuild.Ui<Image>(hold.holdDownUI.transform, "circleImage");
            hold.lockIcon = SceneBuilder.Child(hold.holdDownUI.transform, "lockIcon");
            new GameObject("SRDebug").AddComponent<SRDebugger.OptionsPanel>().options = SROptions.Current;
        }
    }

    /// <summary>Builders for the settings part's objects, shared with the platform scene.</summary>
    static class SettingsBuild
    {
        public static T Ui<T>(Transform parent, string name) where T : Component
        {
            return SceneBuilder.Child(parent, name).AddComponent<T>();
        }

        /// <summary>A hidden panel that its controller opens.</summary>
        public static GameObject Panel(Transform parent, string name)
        {
            GameObject go = SceneBuilder.Child(parent, name);
            go.SetActive(false);
            return go;
        }

        public static void SystemMessage(CentralSystemMessageUIcontroller c)
        {
            c.centralSystemMessageUI = Panel(c.transform, "centralSystemMessageUI");
            c.messageText = Ui<Text>(c.centralSystemMessageUI.transform, "messageText");
            c.closeBtn = Ui<Button>(c.centralSystemMessageUI.transform, "closeBtn");
        }

        /// <summary>The settings menu: every control under its panel; a language slot is a toggle with a label.</summary>
        public static void Menu(SettingMenuUIController s)
        {
            s.SettingMenuUI = Panel(s.transform, "SettingMenuUI");
            Transform ui = s.SettingMenuUI.transform;
            s.version = Ui<Text>(ui, "version");
            s.bgmToggle = Ui<Toggle>(ui, "bgmToggle");
            s.fxSoundToggle = Ui<Toggle>(ui, "fxSoundToggle");
            s.alamToggle = Ui<Toggle>(ui, "alamToggle");
            s.alamToggle_morning = Ui<Toggle>(ui, "alamToggle_morning");
            s.preventLeftUIHideToggle = Ui<Toggle>(ui, "preventLeftUIHideToggle");
            s.batterySaveModeToggle = Ui<Toggle>(ui, "batterySaveModeToggle");
            s.giveMealOnPlayToggle = Ui<Toggle>(ui, "giveMealOnPlayToggle");
            s.languageToggleGroup = Ui<ToggleGroup>(ui, "languageSelectList");
            s.languageSelectList = s.languageToggleGroup.transform;
            s.languageSlot = Engine.Asset(() =>
            {
                var slot = new GameObject("languageSlot");
                slot.AddComponent<RectTransform>();
                slot.AddComponent<Toggle>();
                Ui<Text>(slot.transform, "label");
                return slot;
            });
            s.cloudSave = Ui<Button>(ui, "cloudSave");
            s.cloudLoad = Ui<Button>(ui, "cloudLoad");
            s.couponBtn = Ui<Button>(ui, "couponBtn");
            s.cafeBtn = Ui<Button>(ui, "cafeBtn");
            s.faceBookBtn = Ui<Button>(ui, "faceBookBtn");
            s.reviewBtn = Ui<Button>(ui, "reviewBtn");
            s.creditBtn = Ui<Button>(ui, "creditBtn");
            s.loadStringSheetBtn = Ui<Button>(ui, "loadStringSheetBtn");
            s.loadStringSheetBtn.onClick.AddListener(s.StartLoadingStringSheetFromWeb);
            s.surveyBtn = Ui<Button>(ui, "surveyBtn");
            s.loadStringSheetMSG = Ui<Text>(ui, "loadStringSheetMSG");
            Ui<Button>(ui, "closeBtn").onClick.AddListener(s.Close);
        }
    }
}
