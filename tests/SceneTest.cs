using UnityEngine;
using Xunit;

// The stand-in's scene is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, with no checkpoint reached.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerLoop.Reset();
        MenuController.checkpoint = 0;
        MenuController.buttonPressed = false;
    }
}
