using UnityEngine;

/// <summary>
/// The missile a rocket launches. The player dies on touching it; Destroy blows it up where it is,
/// and only a missile in flight (active) makes an explosion.
/// </summary>
public class ObstacleRocketMissle : MonoBehaviour
{
    public void Destroy()
    {
        if (gameObject.activeSelf)
            MSingleton<Fasade>.Instance.fxController.CreateOnDestroyFx(transform.position);
        gameObject.SetActive(false);
    }
}
