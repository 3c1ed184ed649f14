using UnityEngine;

namespace Start
{
    /// <summary>What the main scene holds beyond one object per behaviour: the camera, the gardens and the prefabs
    /// that its behaviours instantiate, each with the components and named children that the code looks up.
    /// Each part of the game sets up its own behaviours in a file of its own.</summary>
    public static partial class MainScene
    {
        public static void Build(SceneBuilder scene)
        {
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Core(scene);
            Gardens(scene);
            Animals(scene);
            Events(scene);
            Contests(scene);
            Shop(scene);
            Schedule(scene); // after Shop: puts the graduation trophy into the reward popup's TrophyGO
            Achievements(scene);
            Settings(scene);
        }

        static partial void Core(SceneBuilder scene);
        static partial void Gardens(SceneBuilder scene);
        static partial void Animals(SceneBuilder scene);
        static partial void Events(SceneBuilder scene);
        static partial void Schedule(SceneBuilder scene);
        static partial void Contests(SceneBuilder scene);
        static partial void Shop(SceneBuilder scene);
        static partial void Achievements(SceneBuilder scene);
        static partial void Settings(SceneBuilder scene);
    }
}
