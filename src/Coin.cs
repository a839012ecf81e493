/*
 * Pooled coin pickup that spins once an Activator trigger reaches it and, once LerpTo hands it a
 * target, eases toward that target every frame. Activate resets its pose and shows it, Deactivate
 * stops the spin, drops the magnet state and hides it, and Consume plays the coin sound, adds one
 * coin to the session, spawns an effect two units above the coin and then deactivates it.
 */
using System;
using PribeNex;
using UnityEngine;

public class Coin : BaseInteractiveObject
{
    /// <summary>
    /// Every coin shares this value, and Update multiplies it by the smoothed frame time to get the
    /// lerp fraction: at 10 and a 0.016 s frame, a coin closes about 16% of the remaining gap each
    /// frame.
    /// </summary>
    public static float _currentLerpSpeed = 10f;

    private bool _affectedByMagnet;
    private Transform _target;
    public Transform icon;
    public bool animate;

    #region InteractiveObject Implementation

    public override InteractiveObjectType Type
    {
        get { return InteractiveObjectType.Coin; }
        protected set { }
    }

    private Transform tr;
    
    private void Awake()
    {
        tr = transform;
    }

    public void LerpTo(Transform target)
    {
        // Only the first target sticks, and later calls are ignored until Deactivate clears the
        // flag.
        if (_affectedByMagnet)
            return;
        
        _target = target;
        _affectedByMagnet = true;
    }

    public override void Activate()
    {
        CancelInvoke("RootateLoop");
        tr.localEulerAngles = Vector3.zero;
        tr.localPosition = Vector3.zero;
        icon.localEulerAngles = Vector3.zero;
        gameObject.SetActive(true);
    }

    public override void Deactivate()
    {
        CancelInvoke("RootateLoop");
        _affectedByMagnet = false;
        gameObject.SetActive(false);
    }

    public override void Consume()
    {
        MSingleton<SoundManager>.Instance.coinSequence.Play(0.5f);
        MSingleton<Fasade>.Instance.sesionStats.AddCoins(1);
        MSingleton<Fasade>.Instance.fxController.CreateCoinFx(transform.position + Vector3.up * 2);
        Deactivate();
    }

    public override void Destroy()
    {
    }

    #endregion

    private static Vector3 targetOffset = new Vector3(0, 0, 0.5f);

    private void Update()
    {
        
        if (_affectedByMagnet)
        {
            tr.position = Vector3.Lerp(tr.position, _target.position + targetOffset, _currentLerpSpeed * Time.smoothDeltaTime);
        }
    }
    
    private void RootateLoop()
    {
        icon.Rotate(0, 360*0.04f, 0);
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Activator")
        {
            // The spin is driven by a 0.04 s repeat that turns a fixed step: one turn a second.
            InvokeRepeating("RootateLoop", 0f, 0.04f);
        }
        else if (other.tag == "Deactivator")
        {
            Deactivate();
        }
    }
}
