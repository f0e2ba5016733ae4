/*
 * Starts unloading the named scene asynchronously and continues the block without waiting for it.
 */
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;

[CommandInfo("Scene", "Unload Scene", "Async unloads the given scene.")]
public class UnloadSceneCommand : Command
{
    public string sceneName;

    public override void OnEnter()
    {
        SceneManager.UnloadSceneAsync(sceneName);
        Continue();
    }
}
