// Stands in for the host program: it builds what the first scene holds and runs the frame loop.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>The first scene: each object with its components, by type name.</summary>
    private static readonly string[][] scene =
    {
        new[] { "RALSADEX.SimulationManager", "UnityEngine.Rendering.PostProcessing.PostProcessVolume" },
        new[] { "NetworkManager", "RALSADEXInput.SendLogMessagesInitializer" },
        new[] { "RALSADEX.ProcGenSceneRoot" },
    };

    public static int Main(string[] args)
    {
        var assemblies = new[] { typeof(NetworkManager).Assembly, typeof(GameObject).Assembly };
        var first = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        first.name = "RALSADEXBase";
        foreach (var names in scene)
        {
            // Awake comes once all of the object's components are there, as in a loaded scene.
            var go = new GameObject(names[0]);
            go.SetActive(false);
            foreach (var name in names)
            {
                Type type = Array.ConvertAll(assemblies, a => a.GetType(name)).FirstOrDefault(t => t != null);
                if (type != null)
                    go.AddComponent(type);
            }
            go.SetActive(true);
        }
        // The volume's profile holds the effects that the code reads.
        var profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        profile.AddSettings<AmbientOcclusion>();
        profile.AddSettings<DepthOfField>();
        profile.AddSettings<ColorGrading>();
        profile.AddSettings<ScreenSpaceReflections>();
        profile.AddSettings<Vignette>();
        Object.FindObjectOfType<PostProcessVolume>().profile = profile;
        FrameLoop.Run();
        return Environment.ExitCode;
    }
}
