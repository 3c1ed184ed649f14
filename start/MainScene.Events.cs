using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>Animal events, animal quests, dance time and the music box.</summary>
    public static partial class MainScene
    {
        static partial void Events(SceneBuilder scene)
        {
            EventsPart.Build(scene);
        }

        /// <summary>The events part's set-up, kept apart from the other parts' names.</summary>
        static class EventsPart
        {
            public static void Build(SceneBuilder scene)
            {
                // The popups start closed, their texts, images and marks on them.
                Popup(scene.Get<MusicBoxUIController>(), "MusicBoxUI");
                var questUI = Popup(scene.Get<AnimalQuestUIController>(), "AnimalQuestUI");
                questUI.resourceSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(ResourceType)));

                scene.Get<AnimalQuestManager>().AnimalQuestSlotPrefab = Engine.Asset(QuestSlot);

                // The event areas of the animals' common prefab (made by the animals part), which another animal is
                // dropped into to join an event: boxes on the animalEvent layer, large, medium and small.
                if (Resources.Load("CH/animalCommonPrefab") is GameObject common)
                {
                    var holder = common.GetComponent<AnimalCommonObjectHolder>();
                    EventArea(holder.Trigger_L, 6f);
                    EventArea(holder.Trigger_M, 4f);
                    EventArea(holder.Trigger_S, 2f);
                }

                // What the events and the background effects load by path: blank effect objects.
                foreach (string path in new[] { "FX/Event/Event_Invent_Explosion", "FX/Event/Event_LoveSuccess", "FX/Event/Event_LoveFail", "Items/giftBox", "Items/poop" })
                    Resources.Register(path, () => new GameObject());
                foreach (string season in Enum.GetNames(typeof(SeasonType)))
                {
                    Resources.Register("FX/BG/BG_FX_Persistant_" + season, () => new GameObject());
                    Resources.Register("FX/BG/BG_FX_Temporary_" + season, () => new GameObject());
                }
            }

            static void EventArea(GameObject trigger, float size)
            {
                if (trigger.GetComponent<BoxCollider>() != null) return;   // already set up by an earlier build of the scene
                trigger.layer = LayerMask.NameToLayer("animalEvent");
                trigger.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
            }

            /// <summary>The popup's panel (its field panelField), hidden, holding a child for each of its other
            /// GameObject, Text and Image fields.</summary>
            static T Popup<T>(T controller, string panelField) where T : MonoBehaviour
            {
                GameObject panel = SceneBuilder.Child(controller.transform, panelField);
                panel.SetActive(false);
                foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (field.Name == panelField) field.SetValue(controller, panel);
                    else if (field.FieldType == typeof(GameObject)) field.SetValue(controller, SceneBuilder.Child(panel.transform, field.Name));
                    else if (field.FieldType == typeof(Text) || field.FieldType == typeof(Image))
                        field.SetValue(controller, SceneBuilder.Child(panel.transform, field.Name).AddComponent(field.FieldType));
                }
                return controller;
            }

            /// <summary>The on-screen slot of one animal quest.</summary>
            static GameObject QuestSlot()
            {
                var go = new GameObject("AnimalQuestSlot");
                go.AddComponent<RectTransform>();
                var slot = go.AddComponent<AnimalQuestSlotUI>();
                slot.animalThumnail = SceneBuilder.Child<Image>(go.transform, "animalThumnail");
                slot.animalThumnailSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalType)));
                slot.animalNameText = SceneBuilder.Child<Text>(go.transform, "animalNameText");
                slot.remainTimeText = SceneBuilder.Child<Text>(go.transform, "remainTimeText");
                slot.remainTimeGauge = SceneBuilder.Child<Image>(go.transform, "remainTimeGauge");
                slot.readyMark = SceneBuilder.Child(go.transform, "readyMark");
                slot.openMark = SceneBuilder.Child(go.transform, "openMark");
                slot.achievedGoalMark = SceneBuilder.Child(go.transform, "achievedGoalMark");
                slot.btn = go.AddComponent<Button>();
                slot.animator = go.AddComponent<Animator>();
                return go;
            }
        }
    }
}
