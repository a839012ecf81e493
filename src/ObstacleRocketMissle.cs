using UnityEngine;

/// <summary>
/// The missile a rocket launches. The player dies on touching it; Destroy blows it up where it is.
/// </summary>
public class ObstacleRocketMissle : MonoBehaviour
{
    public void Destroy()
    {
        MSingleton<Fasade>.Instance.fxController.CreateOnDestroyFx(transform.position);
        gameObject.SetActive(false);
    }
}
