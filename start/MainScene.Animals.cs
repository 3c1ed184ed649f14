/*
 * Registers builders for one prefab per AnimalType, for the animals' common floating UI and for
 * the world drop, then wires the main scene's animal UI controllers: item and animal pickers,
 * letter, drag buttons and the info popup. Most objects come from Fill, which walks a component's
 * public fields and gives each null GameObject, Transform, sprite-list or component field a child
 * named after it. Part, Panel and Prefab each end in Fill. Because Fill skips fields that already
 * hold a value, anything assigned before a Fill or Panel call stays where it was put, so the order
 * of assignments decides where objects end up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The animals: the prefabs CH/&lt;AnimalType&gt; and CH/animalCommonPrefab, UI/WorldDrop, and the
    /// animal UI controllers of the main scene (item picker, animal picker, letter, drag buttons, info popup).</summary>
    public static partial class MainScene
    {
        static partial void Animals(SceneBuilder scene)
        {
            AnimalsBuild.Build(scene);
        }

        static class AnimalsBuild
        {
            /// <summary>
            /// Fill stops climbing base types at the first type from this assembly, and makes child
            /// components of engine types without filling their fields.
            /// </summary>
            static readonly Assembly engine = typeof(GameObject).Assembly;
            /// <summary>
            /// Meal and snack names, used in that order at the head of the item-slot and food-drop
            /// sprite lists; the snacks alone also feed the info popup's item icons and the snack
            /// balloon.
            /// </summary>
            static readonly string[] meals = { "meal_carrot", "meal_pumpkin", "meal_stew" };
            static readonly string[] snacks = { "snack_apple", "snack_cookie", "snack_berry" };
            /// <summary>The env objects that animals favour (base-stat rows).</summary>
            static readonly string[] favourites = { "carrotField", "appleTree", "flowerBed", "fountain" };
            /// <summary>
            /// Names and lengths in seconds of the blank clips each animal's animator gets; for
            /// example "eat" lasts 1.5 and "rhythm" 0.5.
            /// </summary>
            static readonly (string name, float length)[] clips =
                { ("idle", 1f), ("idle2", 2f), ("move", 0.8f), ("happy", 0.8f), ("eat", 1.5f), ("pop", 0.6f), ("skill", 1f), ("rhythm", 0.5f) };

            public static void Build(SceneBuilder scene)
            {
                // One resource path per AnimalType value, CH/ followed by the enum name; each
                // lambda captures its own loop variable, so each path builds its own type.
                foreach (AnimalType type in Enum.GetValues(typeof(AnimalType)))
                    Resources.Register("CH/" + type, () => AnimalPrefab(type));
                Resources.Register("CH/animalCommonPrefab", CommonPrefab);
                Resources.Register("UI/WorldDrop", () => Prefab<DropUI>("WorldDrop"));

                // itemSlotPrefab is assigned before the Panel call below, so Fill leaves it alone
                // and makes no child for it.
                var items = scene.Get<ItemSelectDropUIController>();
                items.itemSlotPrefab = Engine.Asset(() =>
                {
                    var go = new GameObject("itemSlot");
                    go.AddComponent<RectTransform>();
                    go.AddComponent<Toggle>();
                    var slot = Part<ItemSlotUI>(go.transform, "itemSlotUI");
                    // Names in this order: the three meals, the three snacks, activitiesCandy,
                    // then every AnimalType name in enum order.
                    slot.itemSpriteList = SceneBuilder.Sprites(meals.Concat(snacks).Concat(new[] { "activitiesCandy" }).Concat(Enum.GetNames(typeof(AnimalType))));
                    slot.animalStatBonusList = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalStatBonusType)));
                    // itemImage is a child made by Part's Fill; GrayImageUI goes on that same
                    // object.
                    slot.itemImage.gameObject.AddComponent<GrayImageUI>();
                    // The item's picture is dragged onto an animal: it, the slot and the toggle are RectTransforms.
                    slot.gameObject.AddComponent<RectTransform>();
                    slot.dragableItemImage.gameObject.AddComponent<RectTransform>();
                    slot.dragableItemImage.gameObject.AddComponent<DragDrapItem>();
                    return go;
                });
                // Makes the itemSelectDropUI child, stores it in the field of that name and fills
                // the controller's other null fields under it.
                Panel(items, "itemSelectDropUI");
                items.gameObject.AddComponent<Canvas>();
                // The layout scales against a 1280 by 720 reference resolution.
                items.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280f, 720f);
                // The candy button: candy left, greyed at none; it opens the candy picker.
                var activities = Part<ActivitiesSlotUI>(items.transform, "activitiesSlot");
                activities.btn.onClick.AddListener(() => items.open(ItemType.candy));

                var select = scene.Get<SelectAnimalUIController>();
                // Thumbnail returns the slot it fills, so the prefab's object is taken straight
                // from its result.
                select.animalSlotPrefab = Engine.Asset(() => Thumbnail(Prefab<AnimalThumnailSlotUI>("animalSlot")).gameObject);
                Panel(select, "selectAnimalUI");
                // selectAnimalUI exists only after the Panel call above, which is why this line
                // follows it.
                Part<SimpleAnimalThumnail>(select.selectAnimalUI.transform, "simpleAnimalThumnail").animalThumnailList = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalType)));
                Panel(scene.Get<LetterUIController>(), "letterUI");
                var drag = scene.Get<DragDropUIController>();
                // Set before Panel, so buttons stays a direct child of the controller rather than
                // of the dragDropUI panel.
                drag.buttonsTransform = SceneBuilder.Child<RectTransform>(drag.transform, "buttons");
                Panel(drag, "dragDropUI");

                var info = scene.Get<AnimalInfoUIController>();
                // These three objects are made and hidden before the Fill call below, which then
                // keeps them where they are.
                info.animalInfoUI = SceneBuilder.Child(info.transform, "animalInfoUI");
                info.animalInfoUI.SetActive(false);
                info.animalInfoUI.AddComponent<FocusingEffect>();
                info.SelectGardenPopup = SceneBuilder.Child(info.transform, "SelectGardenPopup");
                info.SelectGardenPopup.SetActive(false);
                info.SelectCostumeSetPopup = SceneBuilder.Child(info.transform, "SelectCostumeSetPopup");
                info.SelectCostumeSetPopup.SetActive(false);
                // Each named field is found and set by reflection; the panels sit under
                // animalInfoUI and are set before Fill, which later lines such as the badge on
                // pannel_info rely on.
                foreach (string panel in new[] { "pannel_info", "pannel_info_teacher", "pannel_happiness", "pannel_costume" })
                    typeof(AnimalInfoUIController).GetField(panel).SetValue(info, SceneBuilder.Child(info.animalInfoUI.transform, panel));
                // Both fields get the same list: "stat_" plus every SkillType name, then the bare
                // SkillType names.
                info.animalStatIconList = info.animalStatSpriteImage = SceneBuilder.Sprites(Enum.GetNames(typeof(SkillType)).Select(s => "stat_" + s).Concat(Enum.GetNames(typeof(SkillType))));
                info.ItemIconList = SceneBuilder.Sprites(snacks);
                info.gardenSlotPrefab = Engine.Asset(() =>
                {
                    var slot = Prefab<GardenSelectSlot>("gardenSlot");
                    slot.gardenImageSprites = SceneBuilder.Sprites(new[] { "gardenName0", "gardenName1" });
                    return slot.gameObject;
                });
                info.animalConditionSlotPrefab = Engine.Asset(() => Prefab<AnimalConditionInfoSlot>("animalConditionSlot").gameObject);
                info.MoodSlotPrefab = Engine.Asset(() =>
                {
                    var slot = Prefab<MoodSlotUI>("moodSlot");
                    // Mood icons in order: "meal_" plus each MealCondition name, petWait,
                    // teacherMark, then each MoodType name.
                    slot.moodIconList = SceneBuilder.Sprites(Enum.GetNames(typeof(MealCondition)).Select(m => "meal_" + m)
                        .Concat(new[] { "petWait", "teacherMark" }).Concat(Enum.GetNames(typeof(MoodSlotUI.MoodType))));
                    slot.envObjectSpriteList = SceneBuilder.Sprites(favourites);
                    return slot.gameObject;
                });
                info.animalStatSlotPrefab = Engine.Asset(() =>
                {
                    var slot = Prefab<animalStatSlot>("animalStatSlot");
                    slot.statSprite = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalStatType)).Select(s => "stat_" + s));
                    return slot.gameObject;
                });
                info.DropUIGO = Engine.Asset(() => Prefab<DropUI>("dropUI").gameObject);
                // The chained assignment gives both costume-set fields the same value.
                info.costumeSetShopSlotPrefab = info.animalInfo_costumeSetPrefab = Engine.Asset(() => Prefab<CostumeSetSlotUI>("costumeSetSlot").gameObject);
                info.costumePartSlotUIPrefab = Engine.Asset(() => Prefab<CostumePartSlotUI>("costumePartSlot").gameObject);
                // Fills every field of the controller still null, with its children under
                // animalInfoUI rather than the controller's own object.
                Fill(info, info.animalInfoUI.transform);
                // The garden list shows in the garden-select popup, which hides the info panel when it opens.
                info.gardenListParentTransform.SetParent(info.SelectGardenPopup.transform);
                // Badge icons: badge_1 to badge_3, then each AnimalCheckType name.
                Part<AchievementBadgeUI>(info.pannel_info.transform, "achievementBadge").achievementIcons =
                    SceneBuilder.Sprites(new[] { "badge_1", "badge_2", "badge_3" }.Concat(Enum.GetNames(typeof(AnimalCheckType))));
                // The thumbnail slot, made by the Fill above if it was null, gets the animal
                // thumbnail sprites.
                Thumbnail(info.animalThunnailSlot);
                // Each tab button's object also gets an Image, after Fill has made the buttons.
                foreach (Button tab in new[] { info.TabBtn_happiness, info.TabBtn_info, info.TabBtn_costume })
                    tab.gameObject.AddComponent<Image>();
                info.TabBtn_happiness.onClick.AddListener(info.OnClick_HappinessTab);
                info.TabBtn_info.onClick.AddListener(info.OnClick_InfoTab);
                info.TabBtn_costume.onClick.AddListener(info.OnClick_CostumeTab);
            }

            /// <summary>An animal: what AnimalController, AnimalMovement, AnimalStat, AnimalFXrender, FaceRenderer,
            /// AnimalEventMaker, BumpMark and CostumeSet use; "animal" holds the body (front and side views, each with a
            /// face, the bump marks and costume parts) and its collider.</summary>
            static GameObject AnimalPrefab(AnimalType type)
            {
                var go = new GameObject(type.ToString());
                var animator = go.AddComponent<Animator>();
                // A controller holding one blank clip per entry of clips, with that entry's
                // length.
                animator.runtimeAnimatorController = new RuntimeAnimatorController
                {
                    name = type + "Animator",
                    animationClips = clips.Select(c => new AnimationClip { name = c.name, length = c.length }).ToArray(),
                };
                AnimalMovement movement = go.AddComponent<AnimalMovement>();
                go.AddComponent<FaceRenderer>();
                go.AddComponent<AnimalEventMaker>();
                go.AddComponent<AnimalController>();

                GameObject body = SceneBuilder.Child(go.transform, "animal");
                // The body's collider is 1.6 wide, 1.8 high and 0.5 deep.
                body.AddComponent<BoxCollider>().size = new Vector3(1.6f, 1.8f, 0.5f);
                movement.front = SceneBuilder.Child(body.transform, "front");
                movement.side = SceneBuilder.Child(body.transform, "side");
                FaceRenderer face = go.GetComponent<FaceRenderer>();
                // One face renderer per view, front first and side second, each a child named
                // face.
                face.faceSpriteRenderers = new[] { movement.front, movement.side }
                    .Select(view => SceneBuilder.Child<SpriteRenderer>(view.transform, "face")).ToArray();
                face.faceSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(FaceType)));

                // The top effect point sits at fx/fx_top, 2 units above the root.
                Transform fxTop = SceneBuilder.Child(SceneBuilder.Child(go.transform, "fx").transform, "fx_top").transform;
                fxTop.localPosition = new Vector3(0f, 2f, 0f);
                go.GetComponent<AnimalFXrender>().transform_fx_top = fxTop;

                // Bee stings of the invent contest: a bump mark shown per sting, three at most.
                go.AddComponent<BumpMark>().bumpMark = Enumerable.Range(0, 3)
                    .Select(i => SceneBuilder.Child(body.transform, "bumpMark" + i)).ToArray();
                // Costumes: a part object per costume part of this type, named after its key, tinted through its sprite,
                // hidden until worn.
                go.AddComponent<CostumeSet>().partObjects = GameDataManager.Instance.gameData.costumePartTable
                    .Where(part => part.Value.animalType == type)
                    .Select(part => SceneBuilder.Child<SpriteRenderer>(body.transform, part.Key).gameObject).ToArray();
                // The parts are the costumePartTable entries whose animalType is this type; if
                // there are none the array is empty and this loop does nothing.
                foreach (GameObject part in go.GetComponent<CostumeSet>().partObjects)
                {
                    part.SetActive(false);
                    // A worn part raises the animal's top effect point to its own.
                    AnimalFxPosition fx = part.AddComponent<AnimalFxPosition>();
                    fx.fx_top = SceneBuilder.Child(part.transform, "fx_top").transform;
                    // At 2.5 units up, half a unit above the animal's own fx_top at 2.
                    fx.fx_top.localPosition = new Vector3(0f, 2.5f, 0f);
                }
                return go;
            }

            /// <summary>The floating UI of an animal, held by AnimalCommonObjectHolder: emoticons, talk and snack
            /// balloons, rewards, name plate, gauges, tutorials, the selected circle and the fx lists.</summary>
            static GameObject CommonPrefab()
            {
                var holder = new GameObject("animalCommonPrefab").AddComponent<AnimalCommonObjectHolder>();
                Transform top = holder.UI_Top = SceneBuilder.Child(holder.transform, "UI_Top").transform;
                holder.UI_Bottom = SceneBuilder.Child(holder.transform, "UI_Bottom").transform;

                // With a container, Part makes emoticonUI's emoticonGO panel and fills the other
                // fields under it.
                holder.emoticonUI = Part<EmoticonUI>(top, "emoticonUI", "emoticonGO");
                // Fill does not touch List fields, so the emoticon list is made here, empty.
                holder.emoticonUI.emoticonList = new List<Emoticon>();
                holder.emoticonUI.emoticonSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(Emoticon)));
                holder.talkBalloonUI = Part<TalkballoonUI>(top, "talkBalloonUI", "TalkBalloonUI");
                // The snack balloon shares the talk balloon's object; it is added after Part, so
                // Fill never ran on it and its fields are set by hand.
                SnackBalloonUI snack = holder.snackBalloonUI = holder.talkBalloonUI.gameObject.AddComponent<SnackBalloonUI>();
                snack.snackBalloonUI = SceneBuilder.Child(snack.transform, "snackBalloonUI");
                // Two icon and two check-mark slots, itemIcon0 and itemIcon1, checkMark0 and
                // checkMark1, inside the snackBalloonUI child.
                snack.itemIcon = new[] { 0, 1 }.Select(i => SceneBuilder.Child<Image>(snack.snackBalloonUI.transform, "itemIcon" + i)).ToArray();
                snack.checkMark = new[] { 0, 1 }.Select(i => SceneBuilder.Child<Image>(snack.snackBalloonUI.transform, "checkMark" + i)).ToArray();
                snack.itemIconList = SceneBuilder.Sprites(snacks);

                WorldRewardUI reward = holder.worldRewardUI = SceneBuilder.Child<WorldRewardUI>(top, "worldRewardUI");
                // Both templates are set before Fill(reward), which therefore keeps them.
                reward.rewardUI = RewardTemplate(reward.transform, "rewardUI");
                reward.bigSizeRewardUI = RewardTemplate(reward.transform, "bigSizeRewardUI");
                Fill(reward);

                holder.namePlateUI = Part<NamePlateUI>(top, "namePlateUI", "parentGO");
                // The name plate's CanvasGroup sits on its parentGO panel.
                holder.namePlateUI.canvasGroup = holder.namePlateUI.parentGO.AddComponent<CanvasGroup>();
                holder.animalGuageUI = Part<AnimalGuageUI>(top, "animalGuageUI", "ui_gauge");
                // The gauge panel starts hidden.
                holder.animalGuageUI.ui_gauge.SetActive(false);
                holder.dropFoodUI = Part<DropFoodUI>(top, "dropFoodUI", "foodDropUI");
                // As in the item slot's list but with letter after activitiesCandy: meals, snacks,
                // activitiesCandy, letter, then the AnimalType names.
                holder.dropFoodUI.foodSpriteList = SceneBuilder.Sprites(meals.Concat(snacks).Concat(new[] { "activitiesCandy", "letter" }).Concat(Enum.GetNames(typeof(AnimalType))));
                holder.petTutorial = Part<PetTutorial>(top, "petTutorial");
                holder.selectedCircleUI = Part<SelectedCircleUI>(holder.UI_Bottom, "selectedCircleUI", "selectedCircleUI");
                holder.animalEventTutorial = Part<AnimalEventTutorial>(holder.UI_Bottom, "animalEventTutorial");
                // Runs after every part above is set, so only fields still null get plain
                // children.
                Fill(holder);

                // Two effects, levelUp and QuestSucces, each with a DestroyObject time of 2.
                holder.animalFxList = GameObjects(new[] { "levelUp", "QuestSucces" }.Select(name => Engine.Asset(() =>
                {
                    var fx = new GameObject(name);
                    fx.AddComponent<DestroyObject>().time = 2f;
                    return fx;
                })));
                // Four floating labels, each with a text child and a DestroyObject time of 1.5.
                holder.floatingUIList = GameObjects(new[] { "You", "Great", "Good", "Timeout" }.Select(name => Engine.Asset(() =>
                {
                    var ui = new GameObject(name);
                    SceneBuilder.Child<Text>(ui.transform, "text");
                    ui.AddComponent<DestroyObject>().time = 1.5f;
                    return ui;
                })));
                return holder.gameObject;
            }

            /// <summary>A hidden reward pop-up that WorldRewardUI copies: icon, amount text, gone after a while.</summary>
            static GameObject RewardTemplate(Transform parent, string name)
            {
                GameObject go = SceneBuilder.Child(parent, name);
                go.AddComponent<Image>();
                go.AddComponent<DestroyObject>().time = 1.5f;
                SceneBuilder.Child<Text>(go.transform, "amount");
                go.SetActive(false);
                return go;
            }

            /// <summary>
            /// Returns the same slot so callers can use it inline.
            /// </summary>
            static AnimalThumnailSlotUI Thumbnail(AnimalThumnailSlotUI slot)
            {
                slot.animalThumnailSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalType)));
                return slot;
            }

            /// <summary>A child of parent holding T, its fields filled (inside its container field, if named).</summary>
            static T Part<T>(Transform parent, string name, string container = null) where T : Component
            {
                T part = SceneBuilder.Child<T>(parent, name);
                // With a container the fields go inside that named panel; without one they sit
                // directly under the part.
                if (container != null) Panel(part, container);
                else Fill(part);
                return part;
            }

            /// <summary>Fills c's fields inside a child that its GameObject field container (the shown or hidden
            /// panel) points at.</summary>
            static void Panel(Component c, string container)
            {
                GameObject panel = SceneBuilder.Child(c.transform, container);
                // The component needs a field named as the container; setting it before Fill keeps
                // Fill from making a second child for it.
                c.GetType().GetField(container).SetValue(c, panel);
                Fill(c, panel.transform);
            }

            /// <summary>A UI prefab: an object with a RectTransform and T, its fields filled.</summary>
            static T Prefab<T>(string name) where T : Component
            {
                var go = new GameObject(name);
                // The RectTransform is added before T, so T sits on a UI object.
                go.AddComponent<RectTransform>();
                T part = go.AddComponent<T>();
                Fill(part);
                return part;
            }

            /// <summary>As SceneBuilder.Fill, for one component: each null public field of an engine type gets a
            /// child named after it (under under, else the component's object); fields of the game's UI types get a
            /// child with that component, filled in turn; sprite lists get an empty list.</summary>
            static void Fill(Component c, Transform under = null)
            {
                // Walks from c's own type up its base types, stopping at the first from the engine
                // assembly; DeclaredOnly keeps each field to the type that declares it, so none is
                // seen twice.
                for (Type t = c.GetType(); t.Assembly != engine; t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        // Fields the caller already set are kept, and fields marked
                        // HideInInspector stay null.
                        if (field.GetValue(c) != null || field.GetCustomAttribute<HideInInspector>() != null) continue;
                        Type type = field.FieldType;
                        // When under is given, every field of this component goes there; nested
                        // parts are filled without it, so their children go under their own
                        // object.
                        Transform parent = under ?? c.transform;
                        if (type == typeof(GameObject)) field.SetValue(c, SceneBuilder.Child(parent, field.Name));
                        else if (type == typeof(Transform)) field.SetValue(c, SceneBuilder.Child(parent, field.Name).transform);
                        else if (type == typeof(ScriptableObjectSpriteList)) field.SetValue(c, SceneBuilder.Sprites(new string[0]));
                        else if (typeof(Component).IsAssignableFrom(type) && (type.Assembly == engine || typeof(MonoBehaviour).IsAssignableFrom(type)))
                        {
                            GameObject go = SceneBuilder.Child(parent, field.Name);
                            // A GrayImageUI child gets an Image first.
                            if (type == typeof(GrayImageUI)) go.AddComponent<Image>();
                            Component part = go.AddComponent(type);
                            field.SetValue(c, part);
                            // Components from outside the engine assembly are filled in turn,
                            // under their own object.
                            if (type.Assembly != engine) Fill(part);
                        }
                    }
            }

            static ScriptableObjectGameObjectList GameObjects(IEnumerable<GameObject> prefabs)
            {
                var list = ScriptableObject.CreateInstance<ScriptableObjectGameObjectList>();
                // GameObjectList is non-public, so it is set by reflection with the prefabs as a
                // list.
                typeof(ScriptableObjectGameObjectList).GetField("GameObjectList", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(list, prefabs.ToList());
                return list;
            }
        }
    }
}
