/*
 * Builds the garden side of the main scene and wires it into the scene's existing controllers.
 * Gardens pulls each controller from the scene and fills its fields. It makes one env-object
 * prefab list shared by both cages, places two cages, and registers the builder of the
 * floating-object prefab. It then adds camera components, fills the garden popup and the reward
 * drops, and builds the lock message, the garden-move guide and the edit-mode panel. The
 * ObjectSwitch in edit mode refers to the guide, so the guide must be built first. GardenUi and
 * GardenPanel make every UI object here, and panels start inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Start
{
    /// <summary>The gardens: CageManager's two cages (parents, positions, ground collider, buy button, env-object
    /// prefabs), BG/envObjCommonPrefab, the camera's desaturation effect, and the panels of the garden popup, the
    /// lock message, edit mode and the reward drops.</summary>
    public static partial class MainScene
    {
        /// <summary>The env objects that a garden can hold (envObjectTable's keys) and whether each harvests.</summary>
        static readonly (string key, bool harvest)[] gardenEnvObjects = { ("carrotField", true), ("appleTree", true), ("flowerBed", false), ("fountain", false) };

        static partial void Gardens(SceneBuilder scene)
        {
            CageManager cageManager = scene.Get<CageManager>();
            // ScriptableObjectGameObjectList keeps GameObjectList non-public, so the list is set
            // by reflection; if that field is renamed, GetField returns null and SetValue throws.
            // The single instance is handed to both cages.
            var envPrefabs = ScriptableObject.CreateInstance<ScriptableObjectGameObjectList>();
            typeof(ScriptableObjectGameObjectList).GetField("GameObjectList", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(envPrefabs, gardenEnvObjects.Select(e => GardenEnvObjectPrefab(e.key, e.harvest)).ToList());
            // Index 0 and 1 give the two cages their x positions of 0 and 50.
            cageManager.CageArray = new[] { BuildGardenCage(0, envPrefabs), BuildGardenCage(1, envPrefabs) };
            // Passes the builder method itself, not an object built now.
            Resources.Register("BG/envObjCommonPrefab", GardenEnvObjectCommonPrefab);

            // Camera.main is the first enabled camera tagged MainCamera; with none it is null and
            // the AddComponent calls fail.
            Camera camera = Camera.main;
            camera.gameObject.AddComponent<CameraFovAdjust>();
            camera.gameObject.AddComponent<CameraOrthSort>();
            camera.gameObject.AddComponent<CameraMovement>();
            CameraController cameraController = scene.Get<CameraController>();
            cameraController.mainCamera = camera;
            // The controller keeps the same Desatuation_Lerp instance that now sits on the camera
            // object.
            cameraController.desatuation_Lerp = camera.gameObject.AddComponent<Desatuation_Lerp>();

            BuildGardenPopup(scene.Get<CageInfoPopupUIController>(), camera);
            BuildGardenRewardDrop(scene.Get<RewardDropUIController>());

            LockConditionUIController lockUI = scene.Get<LockConditionUIController>();
            // The lock message nests three deep: the hidden lockConditionUI, then messageBox, then
            // the conditionText label.
            lockUI.lockConditionUI = GardenPanel(lockUI.transform, "lockConditionUI");
            lockUI.messageBox = GardenUi("messageBox", lockUI.lockConditionUI.transform).transform;
            lockUI.conditionText = GardenUi("conditionText", lockUI.messageBox, typeof(Text)).GetComponent<Text>();

            // The guide is a new root object with no parent; its noticeFX is a child.
            var guide = new GameObject("cageMoveBtn").AddComponent<CageMoveBtnGuide>();
            guide.noticeFX = SceneBuilder.Child(guide.transform, "noticeFX");

            // Edit mode hides the garden-move button while it is open.
            EditModeUIController editMode = scene.Get<EditModeUIController>();
            editMode.editModeUI = GardenPanel(editMode.transform, "editModeUI");
            editMode.editModeUI.AddComponent<ObjectSwitch>().switchObjects = new[] { guide.gameObject };
        }

        /// <summary>Garden i, laid out along x as CameraController places the camera.</summary>
        static Cage BuildGardenCage(int i, ScriptableObjectGameObjectList envPrefabs)
        {
            var go = new GameObject("Cage" + i);
            // Cages are spaced 50 units apart on x: Cage0 at 0 and Cage1 at 50.
            go.transform.position = new Vector3(i * 50f, 0f, 0f);
            Cage cage = go.AddComponent<Cage>();
            // Local helper that makes a named child of the cage at a local offset.
            Transform Part(string name, Vector3 local)
            {
                Transform t = SceneBuilder.Child(go.transform, name).transform;
                t.localPosition = local;
                return t;
            }
            cage.animalParent = Part("animalParent", Vector3.zero);
            cage.visitingAnimalParent = Part("visitingAnimalParent", Vector3.zero);
            cage.teacherAnimalParent = Part("teacherAnimalParent", Vector3.zero);
            cage.envObjectParent = Part("envObjectParent", Vector3.zero);
            // Invited animals go from (-8, 0, -8) to (0, 0, -3), both relative to the cage.
            cage.InvitedStartPosition = Part("InvitedStartPosition", new Vector3(-8f, 0f, -8f));
            cage.InvitedEndPosition = Part("InvitedEndPosition", new Vector3(0f, 0f, -3f));
            Transform greeting = Part("GreetingPosition", Vector3.zero);
            // Select's index n names the three greeting spots: n = 0, 1, 2 get x = -1.5, 0, 1.5,
            // all at z = -1.5 under GreetingPosition.
            cage.GreetingPosition = new[] { -1.5f, 0f, 1.5f }.Select((x, n) =>
            {
                Transform t = SceneBuilder.Child(greeting, "greeting" + n).transform;
                t.localPosition = new Vector3(x, 0f, -1.5f);
                return t;
            }).ToArray();
            cage.uiParent = Part("uiParent", Vector3.zero);

            // The ground: a 20 x 20 box that placed objects snap onto; its art changes with the season.
            GameObject ground = SceneBuilder.Child(go.transform, "ground");
            // Takes the layer named "ground" from the project's layer settings.
            ground.layer = LayerMask.NameToLayer("ground");
            cage.groundMeshCollider = ground.AddComponent<MeshCollider>();
            // The mesh has no vertices; only its bounds are set, centred on the cage, so they span
            // -10 to 10 on x and z with zero height.
            cage.groundMeshCollider.sharedMesh = new Mesh { name = "ground", bounds = new Bounds(Vector3.zero, new Vector3(20f, 0f, 20f)) };
            ground.AddComponent<GroundClickChecker>();
            var renderer = ground.AddComponent<MeshRenderer>();
            AssetChanger seasons = ground.AddComponent<AssetChanger>();
            seasons.materialOrigin = new Material(Shader.Find("Standard")) { name = "ground" };
            seasons.LerpMaterial = new Material(Shader.Find("Standard")) { name = "groundLerp" };
            // Texture names are "ground_" plus the first four SeasonType names, in the enum's
            // value order; if the enum has fewer than four, Take returns all of them.
            seasons.textureList = Enum.GetNames(typeof(SeasonType)).Take(4).Select(s => new Texture { name = "ground_" + s }).ToArray();
            // The renderer uses the same materialOrigin instance that AssetChanger holds, not a
            // copy.
            renderer.material = seasons.materialOrigin;

            // Grass that sways: its material's wave phase moves each frame.
            var grassMaterial = new Material(Shader.Find("Standard")) { name = "grass" };
            // Sets the grass shader vector to x, y, z = 0 and w = 1.
            grassMaterial.SetVector("_WaveAndDistance", new Vector4(0f, 0f, 0f, 1f));
            GameObject grass = SceneBuilder.Child(go.transform, "grass");
            grass.AddComponent<MeshRenderer>().material = grassMaterial;
            grass.AddComponent<WavingAnimaionScript>();

            // The buy button over a locked garden, with its gem price.
            cage.buyCageBtn = SceneBuilder.Child(cage.uiParent, "buyCageBtn");
            cage.buyCageBtn.AddComponent<Button>();
            cage.cagePrice = GardenUi("cagePrice", cage.buyCageBtn.transform, typeof(Text)).GetComponent<Text>();
            // Every cage points at the one list built in Gardens.
            cage.EnvObjectPrefabList = envPrefabs;
            return cage;
        }

        /// <summary>An env-object prefab: the EnvObject with its animator, a touch child with the collider that
        /// sends taps up, the five harvest spots of a harvest object, and the despawn effect.</summary>
        static GameObject GardenEnvObjectPrefab(string key, bool harvest)
        {
            // The whole prefab is built inside the lambda handed to Engine.Asset.
            return Engine.Asset(() =>
            {
                var go = new GameObject(key);
                go.AddComponent<Animator>();
                EnvObject env = go.AddComponent<EnvObject>();
                GameObject touch = SceneBuilder.Child(go.transform, "touch");
                // Taps land on a 2 x 1 x 2 box on the touch child, not on the root.
                touch.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 2f);
                touch.AddComponent<CommonTouchInput>();
                // From the table, carrotField and appleTree take this branch; flowerBed and
                // fountain take the light branch.
                if (harvest)
                {
                    env.harvestParent = SceneBuilder.Child(go.transform, "harvestParent").transform;
                    // Five spots for i = 0..4 sit at x = -0.6, -0.3, 0, 0.3, 0.6, each at height
                    // 0.5 and z = -1.
                    for (int i = 0; i < 5; i++)
                        SceneBuilder.Child(env.harvestParent, "harvest" + i).transform.localPosition = new Vector3(i * 0.3f - 0.6f, 0.5f, -1f);
                }
                else
                {
                    // Landscape objects light up in dance time.
                    go.AddComponent<EnvObjectLightOnOff>().lightGO = SceneBuilder.Child(go.transform, "light");
                }
                // A nested Engine.Asset call gives every env-object prefab its own despawn effect,
                // whose DestroyObject time is set to 1.
                env.despawnFxPrefab = Engine.Asset(() =>
                {
                    var fx = new GameObject("despawnFx");
                    fx.AddComponent<DestroyObject>().time = 1f;
                    return fx;
                });
                return go;
            });
        }

        /// <summary>BG/envObjCommonPrefab: what floats over a placed object (ready effect, reward pop-ups, harvest timer).</summary>
        static GameObject GardenEnvObjectCommonPrefab()
        {
            var go = new GameObject("envObjCommonPrefab");
            EnvObjectCommonObjectHolder holder = go.AddComponent<EnvObjectCommonObjectHolder>();
            holder.harvestReadyFx = SceneBuilder.Child(go.transform, "harvestReadyFx");
            holder.UI_Top = SceneBuilder.Child(go.transform, "UI_Top").transform;
            holder.UI_Bottom = SceneBuilder.Child(go.transform, "UI_Bottom").transform;
            holder.envFxList = ScriptableObject.CreateInstance<ScriptableObjectGameObjectList>();
            typeof(ScriptableObjectGameObjectList).GetField("GameObjectList", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(holder.envFxList, new List<GameObject> { Engine.Asset(() =>
                {
                    var fx = new GameObject("levelUp");
                    fx.AddComponent<DestroyObject>().time = 2f;
                    return fx;
                }) });
            // The harvest timer hangs under UI_Top and holds its gauge image and text.
            holder.harvestTimeUI = SceneBuilder.Child(holder.UI_Top, "harvestTimeUI");
            holder.harvestTimeGauge = GardenUi("harvestTimeGauge", holder.harvestTimeUI.transform, typeof(Image)).GetComponent<Image>();
            holder.harvestTimeText = GardenUi("harvestTimeText", holder.harvestTimeUI.transform, typeof(Text)).GetComponent<Text>();

            // The world reward UI also sits under UI_Top; it is its own rewardParent, and its
            // sample reward image holds an amount label.
            WorldRewardUI reward = SceneBuilder.Child<WorldRewardUI>(holder.UI_Top, "worldRewardUI");
            reward.rewardParent = reward.transform;
            reward.rewardUI = GardenUi("reward", reward.transform, typeof(Image));
            reward.rewardUI.AddComponent<DestroyObject>().time = 1.5f;
            GardenUi("amount", reward.rewardUI.transform, typeof(Text));
            // The two sprites are made in code and carry only their names.
            reward.gold = new Sprite { name = "gold" };
            reward.food = new Sprite { name = "food" };
            holder.worldRewardUI = reward;
            return go;
        }

        /// <summary>The garden popup (closed): locked and unlocked views, the animal, teacher, harvest and landscape
        /// lists, arrows, and the slot prefabs it fills the lists with.</summary>
        static void BuildGardenPopup(CageInfoPopupUIController popup, Camera camera)
        {
            // The popup root starts inactive and carries a Popup component.
            GameObject ui = GardenPanel(popup.transform, "CageInfoPopupUI");
            ui.AddComponent<Popup>();
            popup.CageInfoPopupUI = ui;
            popup.gardenName = GardenUi("gardenName", ui.transform, typeof(Text)).GetComponent<Text>();
            popup.gardenImage = GardenUi("gardenImage", ui.transform, typeof(Image)).GetComponent<Image>();
            // Two sprite names, as many as the cages built in Gardens.
            popup.gardenImageSprites = SceneBuilder.Sprites(new[] { "gardenName0", "gardenName1" });

            // Locked view: a description and a buy button with the price label inside it.
            popup.lockedInfoGO = GardenUi("lockedInfo", ui.transform);
            popup.lockedDescription = GardenUi("lockedDescription", popup.lockedInfoGO.transform, typeof(Text)).GetComponent<Text>();
            GameObject buy = GardenUi("buyGardenBtn", popup.lockedInfoGO.transform, typeof(Button));
            popup.gardenPrice = GardenUi("gardenPrice", buy.transform, typeof(Text)).GetComponent<Text>();

            // The main view, for an unlocked garden, holds the lists, happiness gauge and env
            // points.
            GameObject main = popup.mainInfoGO = GardenUi("mainInfo", ui.transform);
            popup.animalListTransform = GardenUi("animalList", main.transform).transform;
            popup.teacherAnimalListTransform = GardenUi("teacherAnimalList", main.transform).transform;
            popup.happyGauge = GardenUi("happyGauge", main.transform, typeof(Image)).GetComponent<Image>();
            popup.happyPercentText = GardenUi("happyPercentText", main.transform, typeof(Text)).GetComponent<Text>();
            popup.envHarvestListTransform = GardenUi("harvestList", main.transform).transform;
            popup.envLandScapeListTransform = GardenUi("landscapeList", main.transform).transform;
            popup.totalEnvPoint = GardenUi("totalEnvPoint", main.transform, typeof(Text)).GetComponent<Text>();
            // Starts as an empty array, not null.
            popup.envPointTexts = new Text[0];
            popup.buyEnvObjSlotAlam = GardenUi("buyEnvObjSlotAlam", main.transform);
            // The slot for a new env object: empty, a tap opens the object book to buy one; once set, it shows it.
            EnvObjectSlotUI newEnv = GardenUi("envObjectSlotUI", main.transform, typeof(Button), typeof(EnvObjectSlotUI)).GetComponent<EnvObjectSlotUI>();
            // The button calls ClickEnvObjectSlot on the same slot's component.
            newEnv.GetComponent<Button>().onClick.AddListener(newEnv.ClickEnvObjectSlot);
            // enabledSlot is made by GardenPanel, so it starts hidden; the icon and point text
            // live inside it.
            newEnv.enabledSlot = GardenPanel(newEnv.transform, "enabledSlot");
            newEnv.envObjectIcon = GardenUi("icon", newEnv.enabledSlot.transform, typeof(Image)).GetComponent<Image>();
            newEnv.envPoint = GardenUi("envPoint", newEnv.enabledSlot.transform, typeof(Text)).GetComponent<Text>();
            newEnv.EnvObjectIconSpriteList = SceneBuilder.Sprites(gardenEnvObjects.Select(e => e.key));
            popup.leftBtn = GardenUi("leftBtn", ui.transform, typeof(Button));
            popup.rightBtn = GardenUi("rightBtn", ui.transform, typeof(Button));
            popup.mainCamera = camera;

            // One resource-icon list, named after ResourceType, is captured by both slot prefabs
            // below.
            ScriptableObjectSpriteList resourceIcons = SceneBuilder.Sprites(Enum.GetNames(typeof(ResourceType)));
            popup.animalThumnailPrefab = Engine.Asset(() => GardenAnimalSlot(resourceIcons));
            popup.envObjectSlotPrefab = Engine.Asset(() => GardenEnvObjectSlot(resourceIcons));
            popup.ui_lockOpenFX_Prefab = Engine.Asset(() => new GameObject("lockOpenFX"));
            // A null parent leaves these button prefabs as root objects.
            popup.world_leftBtnPrefab = Engine.Asset(() => GardenUi("worldLeftBtn", null, typeof(Button)));
            popup.world_rightBtnPrefab = Engine.Asset(() => GardenUi("worldRightBtn", null, typeof(Button)));
        }

        /// <summary>A slot of the popup's animal lists: an animal, an empty, a locked or a for-sale slot.</summary>
        static GameObject GardenAnimalSlot(ScriptableObjectSpriteList resourceIcons)
        {
            // A root object, since GardenUi is given no parent.
            GameObject go = GardenUi("animalSlot", null);
            AnimalThumnailSlotUI slot = go.AddComponent<AnimalThumnailSlotUI>();
            slot.mainSlot = GardenUi("mainSlot", go.transform);
            slot.thumnailBtn = slot.mainSlot.AddComponent<Button>();
            slot.levelGO = GardenUi("levelGO", slot.mainSlot.transform);
            slot.level = GardenUi("level", slot.levelGO.transform, typeof(Text)).GetComponent<Text>();
            slot.animalName = GardenUi("animalName", slot.mainSlot.transform, typeof(Text)).GetComponent<Text>();
            slot.thumnail = GardenUi("thumnail", slot.mainSlot.transform, typeof(Image)).GetComponent<Image>();
            slot.animalThumnailSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(AnimalType)));
            slot.emptySlot = GardenUi("emptySlot", go.transform);
            slot.emptyBtn = slot.emptySlot.AddComponent<Button>();
            slot.lockSlot = GardenUi("lockSlot", go.transform);
            slot.lockBtn = slot.lockSlot.AddComponent<Button>();
            // Passes the slot's fields as out arguments, so the helper assigns them directly.
            GardenBuySlot(go, out slot.buySlot, out slot.buyBtn, out slot.resourceTypeIcon, out slot.priceText);
            slot.resourceIconList = resourceIcons;
            return go;
        }

        /// <summary>A slot of the popup's harvest and landscape lists.</summary>
        static GameObject GardenEnvObjectSlot(ScriptableObjectSpriteList resourceIcons)
        {
            // Like GardenAnimalSlot, except it adds emptyText and a move-to-inventory button and
            // leaves out the name and level objects.
            GameObject go = GardenUi("envObjectSlot", null);
            EnvObjectSlot slot = go.AddComponent<EnvObjectSlot>();
            slot.mainSlot = GardenUi("mainSlot", go.transform);
            slot.envObjectIcon = GardenUi("icon", slot.mainSlot.transform, typeof(Image)).GetComponent<Image>();
            slot.envObjectIconSpriteList = SceneBuilder.Sprites(gardenEnvObjects.Select(e => e.key));
            slot.envPoint = GardenUi("envPoint", slot.mainSlot.transform, typeof(Text)).GetComponent<Text>();
            slot.level = GardenUi("level", slot.mainSlot.transform, typeof(Text)).GetComponent<Text>();
            slot.moveToInvenBtn = GardenUi("moveToInvenBtn", slot.mainSlot.transform, typeof(Button)).GetComponent<Button>();
            slot.emptySlot = GardenUi("emptySlot", go.transform);
            slot.emptyBtn = slot.emptySlot.AddComponent<Button>();
            slot.emptyText = GardenUi("emptyText", slot.emptySlot.transform, typeof(Text)).GetComponent<Text>();
            slot.lockSlot = GardenUi("lockSlot", go.transform);
            slot.lockBtn = slot.lockSlot.AddComponent<Button>();
            GardenBuySlot(go, out slot.buySlot, out slot.buyBtn, out slot.resourceTypeIcon, out slot.priceText);
            slot.resourceIconList = resourceIcons;
            return go;
        }

        /// <summary>
        /// Builds the hidden buySlot with its button, resource icon and price, and returns them
        /// through out parameters. Both slot builders call it, so their buy members match.
        /// </summary>
        static void GardenBuySlot(GameObject go, out GameObject buySlot, out Button buyBtn, out Image icon, out Text price)
        {
            buySlot = GardenUi("buySlot", go.transform);
            buySlot.SetActive(false);
            buyBtn = buySlot.AddComponent<Button>();
            icon = GardenUi("resourceIcon", buySlot.transform, typeof(Image)).GetComponent<Image>();
            price = GardenUi("price", buySlot.transform, typeof(Text)).GetComponent<Text>();
        }

        /// <summary>The reward drops: a canvas (its scaler converts positions), the hidden sample that each drop
        /// copies, and the paths to the food, gold and popularity counters.</summary>
        static void BuildGardenRewardDrop(RewardDropUIController drop)
        {
            // The drop canvas carries both Canvas and CanvasScaler under the controller.
            GameObject canvas = GardenUi("rewardDropCanvas", drop.transform, typeof(Canvas), typeof(CanvasScaler));
            drop.RewardDropUI = GardenUi("RewardDropUI", canvas.transform);
            drop.rewardObjectSample = GardenUi("rewardObjectSample", drop.RewardDropUI.transform);
            // Sets the sample's DestroyObject time to 1.6.
            drop.rewardObjectSample.AddComponent<DestroyObject>().time = 1.6f;
            GameObject icon = GardenUi("icon", drop.rewardObjectSample.transform, typeof(Image), typeof(Animator));
            icon.AddComponent<ParticleSystem>();
            icon.AddComponent<ParticleRotater>();
            GardenUi("amount", drop.rewardObjectSample.transform, typeof(Text));
            // Two item sprite names, carrot and apple.
            drop.itemSpriteList = SceneBuilder.Sprites(new[] { "carrot", "apple" });
            drop.resourceSpriteList = SceneBuilder.Sprites(Enum.GetNames(typeof(ResourceType)));
            drop.envObjectSpriteList = SceneBuilder.Sprites(gardenEnvObjects.Select(e => e.key));
            // Each path is a one-element array: a counter under the canvas (not under
            // RewardDropUI) at y = 280, with x = -300 for food, 0 for gold and 300 for popularity.
            Transform[] Path(string name, float x)
            {
                Transform end = GardenUi(name, canvas.transform).transform;
                end.localPosition = new Vector3(x, 280f, 0f);
                return new[] { end };
            }
            drop.FoodPath = Path("foodCounter", -300f);
            drop.GoldPath = Path("goldCounter", 0f);
            drop.PopularityPath = Path("popularityCounter", 300f);
        }

        /// <summary>A UI object (a RectTransform) with the given components, under parent.</summary>
        static GameObject GardenUi(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            // RectTransform is added first, so the later components sit on a UI transform.
            go.AddComponent<RectTransform>();
            // SetParent keeps world position by default; with a null parent the object stays at
            // the root.
            if (parent != null) go.transform.SetParent(parent);
            // Components are added in the order given.
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A closed panel.</summary>
        static GameObject GardenPanel(Transform parent, string name)
        {
            // Takes (parent, name), the reverse of GardenUi's order.
            GameObject go = GardenUi(name, parent);
            go.SetActive(false);
            return go;
        }
    }
}
