/*
 * Registers and builds, from code, the contest scene and the four contest prefabs under the
 * resource keys that ContestManager loads. Scene puts a camera and the scene's behaviours on a
 * SceneBuilder, fills the sound lists, the countdown and contest UI and the tap buttons, then
 * calls Fill. Each contest builder makes a root with its manager and creates the children that the
 * manager's fields point to, laid out for the three entrants by Positions and Meters. The small
 * helpers name assets, make sound lists and hidden children, and ContestSlot builds the
 * level-select slot used by the main scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>The contest scene: the managers that ContestManager and the contest prefabs call, the countdown and
    /// result screen, the tap area; and the contest prefabs `Contest/&lt;type&gt;Contest` that ContestManager loads.</summary>
    public static partial class Scenes
    {
        static partial void RegisterContest()
        {
            SceneManager.Register("contest", ContestBuild.Scene);
            // Each key is "Contest/" plus the contest type plus "Contest", so the weight type
            // gives "Contest/weightContest".
            Resources.Register("Contest/weightContest", ContestBuild.WeightContest);
            Resources.Register("Contest/loveContest", ContestBuild.LoveContest);
            Resources.Register("Contest/gagContest", ContestBuild.GagContest);
            Resources.Register("Contest/inventContest", ContestBuild.InventContest);
        }
    }

    /// <summary>Builds the contest scene and prefabs, and the contest part of the main scene (MainScene.Contests.cs).</summary>
    static class ContestBuild
    {
        /// <summary>Three entrants (teams in the weight contest): the user's, a rival, the boss; places are 1 to 3.</summary>
        const int entrants = 3;

        public static void Scene()
        {
            var camera = new GameObject("Main Camera");
            // The "MainCamera" tag is what Unity's Camera.main looks for.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var scene = new SceneBuilder().Add(typeof(GameDataManager), typeof(SoundManager), typeof(ContestManager),
                typeof(ContestUIController), typeof(MoveNextUIController), typeof(TutorialTextUIcontroller));

            SoundManager sound = scene.Get<SoundManager>();
            // Clips carry only a name and a length: the BGM lasts 30 seconds and each effect 0.5
            // seconds.
            sound.bgmSoundList = SoundList(("BGM_loveContest", 30f));
            sound.fxSoundList = SoundList(new[] { "fx_aniaml_start", "fx_contest_end", "fx_aniaml_count1", "fx_aniaml_count2",
                "fx_aniaml_count3", "fx_animalJump", "fx_loveContest_answer", "fx_UI_btn_002" }.Select(n => (n, 0.5f)).ToArray());
            // The ambient list is made but holds no clips.
            sound.embientSoundList = SoundList();

            ContestUIController ui = scene.Get<ContestUIController>();
            // Blank sprites whose only content is the names "start" and "finish".
            ui.TextSprites = new[] { Named(new Sprite(), "start"), Named(new Sprite(), "finish") };
            ui.animalThumnail = ScriptableObject.CreateInstance<ScriptableObjectSpriteList>();
            // An empty list, so the field is set but holds no thumbnails.
            ui.animalThumnail.spriteList = new List<Sprite>();
            // Hidden children stay inactive until the controller shows them.
            ui.ContestUI = Hidden(ui.transform, "ContestUI");
            SceneBuilder.Child<Button>(ui.ContestUI.transform, "returnBtn").onClick.AddListener(ui.returnToMain);
            ui.CounDownUI = Hidden(ui.transform, "CounDownUI");
            ui.CountDownText = SceneBuilder.Child<Text>(ui.CounDownUI.transform, "CountDownText");
            ui.ImageText = SceneBuilder.Child<Image>(ui.CounDownUI.transform, "ImageText");

            // Taps on the screen go to ContestManager.Touched; the "tap to start" prompt to MoveNextTouched.
            MoveNextUIController moveNext = scene.Get<MoveNextUIController>();
            moveNext.moveNextUI = Hidden(moveNext.transform, "moveNextUI");
            // The lambdas read ContestManager.instance on each tap, not a reference taken while
            // building.
            SceneBuilder.Child<Button>(moveNext.moveNextUI.transform, "tapToStart").onClick.AddListener(() => ContestManager.instance.MoveNextTouched());
            SceneBuilder.Child<Button>(scene.Get<ContestManager>().transform, "touchArea").onClick.AddListener(() => ContestManager.instance.Touched());
            scene.Get<TutorialTextUIcontroller>().tutorialTextUI = Hidden(scene.Get<TutorialTextUIcontroller>().transform, "tutorialTextUI");
            // Fill runs after every field above has been set.
            scene.Fill();
        }

        public static GameObject WeightContest()
        {
            var root = new GameObject("weightContest");
            WeightContestManager manager = root.AddComponent<WeightContestManager>();
            manager.scales = new ScaleController[entrants];
            for (int i = 0; i < entrants; i++)
            {
                GameObject go = SceneBuilder.Child(root.transform, "scale" + i);
                // For i 0, 1, 2 the scales stand at x -4, 0 and 4.
                go.transform.position = new Vector3(-4 + 4 * i, 0, 0);
                go.AddComponent<Animator>();
                // The chained assignment stores the same ScaleController in the array and in the
                // local.
                ScaleController scale = manager.scales[i] = go.AddComponent<ScaleController>();
                scale.LeftAnimalPosition = SceneBuilder.Child(go.transform, "LeftAnimalPosition").transform;
                scale.RightAnimalPosition = SceneBuilder.Child(go.transform, "RightAnimalPosition").transform;
                scale.needle = SceneBuilder.Child(go.transform, "needle");
                scale.weightText = SceneBuilder.Child<Text>(go.transform, "weightText");
                scale.oneRoundWeightText = SceneBuilder.Child<Text>(go.transform, "oneRoundWeightText");
                scale.AnimalAnimator = SceneBuilder.Child<Animator>(go.transform, "AnimalAnimator");
                scale.userMark = SceneBuilder.Child(go.transform, "userMark");
                // Each scale gets three overweight backgrounds, overWeightBG0 to overWeightBG2.
                scale.overWeightBG = Enumerable.Range(0, 3).Select(n => SceneBuilder.Child<Image>(go.transform, "overWeightBG" + n)).ToArray();
            }
            manager.resultText = SceneBuilder.Child<Text>(root.transform, "resultText");
            return root;
        }

        public static GameObject LoveContest()
        {
            var root = new GameObject("loveContest");
            LoveContestManager manager = root.AddComponent<LoveContestManager>();
            // Caltaren sits on the root itself, next to the manager, not on a child.
            manager.caltaRen = root.AddComponent<Caltaren>();
            // A nonzero x gives lanes: all three starts at x -6 with y 2, 0 and -2, and the goal
            // at x 6.
            manager.startPositions = Positions(root.transform, "startPosition", -6);
            manager.goalPosition = SceneBuilder.Child(root.transform, "goalPosition").transform;
            manager.goalPosition.position = new Vector3(6, 0, 0);
            string[] answers = { "answer_heart", "answer_star", "answer_note" };
            // Answer sprites and answer buttons come from the same names in the same order, so
            // index i is the same answer in both arrays.
            manager.answerSpriteList = answers.Select(n => Named(new Sprite(), n)).ToArray();
            manager.sprite_O = Named(new Sprite(), "O");
            manager.sprite_X = Named(new Sprite(), "X");
            manager.problemImage = SceneBuilder.Child<Image>(root.transform, "problemImage");
            manager.resultText = SceneBuilder.Child<Text>(root.transform, "resultText");

            LoveContestBtnUIController buttons = SceneBuilder.Child<LoveContestBtnUIController>(root.transform, "answerBtns");
            buttons.answerBtns = answers.Select(n => SceneBuilder.Child<Button>(buttons.transform, n)).ToArray();
            LoveContesPointGuageUIController gauge = SceneBuilder.Child<LoveContesPointGuageUIController>(root.transform, "pointGuage");
            gauge.guageImage = SceneBuilder.Child<Image>(gauge.transform, "guageImage");
            gauge.pointText = SceneBuilder.Child<Text>(gauge.transform, "pointText");
            return root;
        }

        public static GameObject GagContest()
        {
            var root = new GameObject("gagContest");
            GagContestManager manager = root.AddComponent<GagContestManager>();
            // x 0 gives a row: entrants at x -4, 0 and 4 on y 0.
            manager.animalPositions = Positions(root.transform, "animalPosition", 0);
            // One meter per entrant, each with a gauge image and a point text.
            manager.contestMeters = Meters(root.transform);
            manager.gagBtn = SceneBuilder.Child<Button>(root.transform, "gagBtn");
            manager.resultText = SceneBuilder.Child<Text>(root.transform, "resultText");
            return root;
        }

        public static GameObject InventContest()
        {
            var root = new GameObject("inventContest");
            InventContestManager manager = root.AddComponent<InventContestManager>();
            manager.animalPositions = Positions(root.transform, "animalPosition", 0);
            manager.contestMeters = Meters(root.transform);
            manager.resultText = SceneBuilder.Child<Text>(root.transform, "resultText");

            // Bees fly one of two paths in from the sides, then dive at the user's pet.
            BeeManager bees = SceneBuilder.Child<BeeManager>(root.transform, "beeManager");
            bees.beePathParents = SceneBuilder.Child(bees.transform, "beePaths").transform;
            // Side -1 builds the "left" path through (-8,4) then (-3,3); side 1 mirrors it to
            // (8,4) and (3,3).
            foreach (float side in new[] { -1f, 1f })
            {
                Transform path = SceneBuilder.Child(bees.beePathParents, side < 0 ? "left" : "right").transform;
                SceneBuilder.Child(path, "0").transform.position = new Vector3(8 * side, 4, 0);
                SceneBuilder.Child(path, "1").transform.position = new Vector3(3 * side, 3, 0);
            }
            // The bee is made at once and not parented to root; it is only stored as the prefab.
            var bee = new GameObject("bee");
            bee.AddComponent<BeeController>().beeGameObject = SceneBuilder.Child(bee.transform, "beeSprite");
            // A collider is what lets the click command send OnMouseDown to it.
            bee.AddComponent<BoxCollider>(); // a tap on it (OnMouseDown) drives it away
            bees.beePrefab = bee;

            // The hive rolled out before the contest, with bees flying about it for show.
            DisplayBeeSpawner display = SceneBuilder.Child<DisplayBeeSpawner>(root.transform, "displayBeeSpawner");
            display.beeHiveObject = SceneBuilder.Child(display.transform, "beeHive");
            display.beePathParents = SceneBuilder.Child(display.transform, "displayBeePaths").transform;
            Transform loop = SceneBuilder.Child(display.beePathParents, "loop").transform;
            // Points are local to "loop" and named from x, giving "p-2", "p2" and "p-1".
            foreach (var (x, y) in new[] { (-2f, 3f), (2f, 4f), (-1f, 5f) })
                SceneBuilder.Child(loop, "p" + x).transform.localPosition = new Vector3(x, y, 0);
            // Unlike the bee above, the display bee is made through an Engine.Asset builder
            // delegate.
            display.beePrefab = Engine.Asset(() =>
            {
                var displayBee = new GameObject("displayBee");
                displayBee.AddComponent<DisplayBeeController>().beeGameObject = SceneBuilder.Child(displayBee.transform, "beeSprite");
                return displayBee;
            });
            return root;
        }

        /// <summary>The entrants' places in a row (or a lane each, from x), the user's first.</summary>
        static Transform[] Positions(Transform parent, string name, float x)
        {
            // Index 0, the user's place, comes first: leftmost in a row, or at the top (y 2) in
            // the lanes.
            return Enumerable.Range(0, entrants).Select(i =>
            {
                Transform t = SceneBuilder.Child(parent, name + i).transform;
                t.position = x == 0 ? new Vector3(-4 + 4 * i, 0, 0) : new Vector3(x, 2 - 2 * i, 0);
                return t;
            }).ToArray();
        }

        static ContestMeter[] Meters(Transform parent)
        {
            return Enumerable.Range(0, entrants).Select(i =>
            {
                ContestMeter meter = SceneBuilder.Child<ContestMeter>(parent, "contestMeter" + i);
                meter.gaugeImage = SceneBuilder.Child<Image>(meter.transform, "gaugeImage");
                meter.pointText = SceneBuilder.Child<Text>(meter.transform, "pointText");
                return meter;
            }).ToArray();
        }

        public static ScriptableObjectSoundList SoundList(params (string name, float length)[] clips)
        {
            var list = ScriptableObject.CreateInstance<ScriptableObjectSoundList>();
            // A call with no clips, as for the ambient list, returns an empty list.
            foreach (var (name, length) in clips) list.soundList.Add(Named(new AudioClip { length = length }, name));
            return list;
        }

        public static T Named<T>(T asset, string name) where T : Object
        {
            // Returns the same asset, so naming fits inside an expression.
            asset.name = name;
            return asset;
        }

        public static GameObject Hidden(Transform parent, string name)
        {
            GameObject go = SceneBuilder.Child(parent, name);
            // Deactivated right after creation, before any caller sees it.
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The order is weight, love, gag, invent, so the sprite names run stat_weight through
        /// stat_invent.
        /// </summary>
        static readonly string[] contestTypes = { "weight", "love", "gag", "invent" };

        public static GameObject ContestSlot()
        {
            var go = new GameObject("contestSlot");
            go.AddComponent<RectTransform>();
            ContestLevelSelectSlot slot = go.AddComponent<ContestLevelSelectSlot>();
            slot.statSpriteList = SceneBuilder.Sprites(contestTypes.Select(t => "stat_" + t));
            slot.selectContestSpriteList = SceneBuilder.Sprites(contestTypes.Select(t => "selectContest_" + t));
            // One badge sprite per place, "1" to "3", matching the three entrants.
            slot.badgeImageSprite = SceneBuilder.Sprites(new[] { "1", "2", "3" });
            slot.bg = SceneBuilder.Child<Image>(go.transform, "bg");
            slot.contestIconImage = SceneBuilder.Child<Image>(go.transform, "contestIconImage");
            slot.contestRecordBadgeImage = SceneBuilder.Child<Image>(go.transform, "contestRecordBadgeImage");
            // The background and the icon each get a GrayImageUI on the same object as their
            // Image.
            slot.disabledGrayImages = new[] { slot.bg.gameObject.AddComponent<GrayImageUI>(), slot.contestIconImage.gameObject.AddComponent<GrayImageUI>() };
            slot.title = SceneBuilder.Child<Text>(go.transform, "title");
            // The Button sits on the slot root, not on a child.
            slot.btn = go.AddComponent<Button>();
            return go;
        }
    }
}
