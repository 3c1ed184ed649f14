using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Start
{
    /// <summary>The core of the main scene: the message popup's price icons and the sound lists (blank clips named as
    /// the code plays them). GameManager, ResourceManager, TimeChecker and PopupManager need nothing beyond their objects.</summary>
    public static partial class MainScene
    {
        /// <summary>The tracks that the code plays by name, with lengths where the code times itself by them.</summary>
        static readonly (string name, float length)[] coreMusic =
        {
            ("BGM_main", 120), ("BGM_picnic", 120), ("BGM_waltz", 120), ("BGM_march", 120), ("BGM_lullaby", 120),
            ("BGM_activieties", 60), ("BGM_dance", 20), ("BGM_loveContest", 30),
        };

        static readonly string[] coreFx =
        {
            "fx_UI_btn_002", "fx_UI_btn_006", "fx_reward_flash", "fx_reward_embience", "fx_levelup", "fx_animal_happy2",
            "fx_harvest", "fx_heartUp", "fx_moveToInvent", "fx_animalJump", "fx_loveContest_answer", "fx_contest_end",
            "fx_aniaml_start", "fx_aniaml_count1", "fx_aniaml_count2", "fx_aniaml_count3",
        };

        static partial void Core(SceneBuilder scene)
        {
            msgPopupUIController popup = scene.Get<msgPopupUIController>();
            // The price (icon and amount) shows and hides with resourceUI.
            popup.resourceUI = SceneBuilder.Child(popup.transform, "resourceUI");
            popup.resourceTypeIcon = SceneBuilder.Child<UnityEngine.UI.Image>(popup.resourceUI.transform, "resourceTypeIcon");
            popup.priceText = SceneBuilder.Child<UnityEngine.UI.Text>(popup.resourceUI.transform, "priceText");
            popup.resourceIconList = ScriptableObject.CreateInstance<ScriptableObjectSpriteList>();
            popup.resourceIconList.spriteList = Enum.GetNames(typeof(ResourceType)).Select(n => new Sprite { name = n }).ToList();
            FillSounds(scene.Get<SoundManager>());
        }

        /// <summary>The sound lists of a SoundManager: every track and effect the code names, and one voice clip for each
        /// voice and animal sound (the code picks one of them at random).</summary>
        public static void FillSounds(SoundManager sound)
        {
            sound.bgmSoundList = CoreSoundList(coreMusic);
            sound.fxSoundList = CoreSoundList(coreFx.Select(n => (n, 1f)));
            foreach (VoiceType voice in Enum.GetValues(typeof(VoiceType)))
                foreach (SoundManager.AnimalSFX sfx in Enum.GetValues(typeof(SoundManager.AnimalSFX)))
                    typeof(SoundManager).GetField("animal_" + voice + "_" + sfx)
                        .SetValue(sound, new[] { new AudioClip { name = "animal_" + voice + "_" + sfx, length = 1f } });
        }

        static ScriptableObjectSoundList CoreSoundList(IEnumerable<(string name, float length)> clips)
        {
            var list = ScriptableObject.CreateInstance<ScriptableObjectSoundList>();
            list.soundList = clips.Select(c => new AudioClip { name = c.name, length = c.length }).ToList();
            return list;
        }
    }
}
