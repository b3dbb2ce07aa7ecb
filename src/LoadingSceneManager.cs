/*
 * Destroys the GameObject of the single LoadingSceneManager, found through Singleton's instance
 * lookup.
 */
using UnityEngine;

public class LoadingSceneManager : Singleton<LoadingSceneManager> {
    public static void UnloadLoadingScene() {
        Destroy(instance.gameObject);
    }
}
