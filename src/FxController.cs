using UnityEngine;

/// <summary>
/// Plays the gameplay effects: fx prefabs made at a position and removed after FX_LIFE_TIME, the
/// camera shake, the world animator's pause and the UI confetti.
/// </summary>
public class FxController : MonoBehaviour
{
    const float FX_LIFE_TIME = 2f;

    public GameObject coinFx;
    public GameObject onDestroyFx;
    public GameObject uiComfetti;
    public Animator worldAnimator;
    public Animator cameraAnimator;

    public void CreateCoinFx(Vector3 position)
    {
        CreateFx(coinFx, position);
    }

    public void CreateOnDestroyFx(Vector3 position)
    {
        CreateFx(onDestroyFx, position);
    }

    public void PlayUiComfetti()
    {
        CreateFx(uiComfetti, uiComfetti.transform.position);
    }

    /// <summary>
    /// Plays the camera animator's state named after the shake type.
    /// </summary>
    public void ShakeCamera(ShakeType type, int playerID)
    {
        cameraAnimator.Play(type.ToString(), 0, 0f);
    }

    public void UpdateWorldAnimator(bool paused)
    {
        worldAnimator.speed = paused ? 0f : 1f;
    }

    private void CreateFx(GameObject prefab, Vector3 position)
    {
        var fx = Instantiate(prefab, position, Quaternion.identity);
        Destroy(fx, FX_LIFE_TIME);
    }
}
