/*
 * Rocket obstacle whose missile, once an Activator trigger is reached, moves along world -z at the
 * shared Speed while a curve sets its height from how far it has come. Activate is skipped while a
 * jet, start boost or speed boost powerup runs, and any of those starting later destroys the
 * rocket. A player death also tears it down. Each Activate subscribes to the messenger events and
 * each Deactivate unsubscribes from them, and a rocket with a known lane reports its lane index
 * when it launches and when it is deactivated.
 */
using System.Collections.Generic;
using PribeNex;
using UnityEngine;

public class Obstacle_Rocket : Obstacle
{
    bool _isActivated;
    public AnimationCurve curve;
    public static float Speed = 2f;
    public ObstacleRocketMissle missleInteractive;
    public Transform missle;
    public Transform missleLocalObject;
    /// <summary>
    /// This is the missile's starting local position. Activate resets the missile to it, and Update
    /// divides the remaining local z by its 100.
    /// </summary>
    private Vector3 _localBasePosition = new Vector3(0,0,100f);
    private int? worldIndex;
    /// <summary>
    /// These are the lane x positions, and a lane's index is its place in this list, so -5 is 0 and
    /// 5 is 4.
    /// </summary>
    private static List<float> _positionIndexer = new List<float>()
    {
        -5,
        -2.5f,0,2.5f,5
    };
    #region InteractiveObject Implementation

    public override InteractiveObjectType Type
    {
        get { return InteractiveObjectType.Obstacle; }
        protected set { }
    }

    private void Awake()
    {
        // Works out the lane from the parent's x position. An x value not in the list leaves no lane.
        worldIndex = _positionIndexer.IndexOf(transform.parent.localPosition.x);
        if (worldIndex < 0)
            worldIndex = null;
    }

    public override void Activate()
    {
        PowerupManager powerupManager = MSingleton<Fasade>.Instance.powerupManager;

        if (powerupManager.isPowerupActivated(PowerupType.Jet) ||
            powerupManager.isPowerupActivated(PowerupType.StartBoost) ||
            powerupManager.isPowerupActivated(PowerupType.SpeedBoost))
        {
            // Returning here skips base.Activate and subscribes to no events, so the rocket stays
            // as it was.
            return;
        }

        GlobalMessenger.OnPowerupActivated+=OnPowerupActivated;
        
        base.Activate();
        missle.gameObject.SetActive(false);
        GlobalMessenger.OnPlayerKilled += OnPlayerKilled;
        missle.localPosition = _localBasePosition;
        _isActivated = false;
    }

    private void OnPowerupActivated(PowerupType type)
    {
        if (type == PowerupType.Jet || type == PowerupType.SpeedBoost || type == PowerupType.StartBoost)
        {
            Destroy();
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        missle.gameObject.SetActive(false);
        GlobalMessenger.OnPowerupActivated -= OnPowerupActivated;
        GlobalMessenger.OnPlayerKilled -= OnPlayerKilled;
        // The deactivation notice is sent only if the missile has launched, which pairs it with
        // the OnRocketActivated call in OnTriggerEnter.
        if (worldIndex.HasValue && _isActivated)
        {
            GlobalMessenger.OnRocketDeactivated(worldIndex.Value);
        }
        _isActivated = false;
    }

    private void OnPlayerKilled(int id)
    {
        missleInteractive.Destroy();
        Deactivate();
    }

    private void Update()
    {
        if(!_isActivated)
            return;
        
        missle.position = Vector3.MoveTowards(missle.position,missle.position+Vector3.back,Speed*Time.deltaTime);
        if (missle.localPosition.z > 0)
        {
            // Progress runs from 0 at launch toward 1 at the base: at local z 75, normalized is
            // 0.75 and the curve is read at 0.25. Once local z is 0 or less, the height stops
            // updating.
            float normalized = missle.localPosition.z * 1f / _localBasePosition.z;
            float chartValue = curve.Evaluate(1f-normalized);
            
            missleLocalObject.transform.localPosition = new Vector3(0,chartValue,0);
        }
    }

    public override void Consume()
    {
      
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    #endregion

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Activator")
        {
            if (worldIndex.HasValue)
            {
                GlobalMessenger.OnRocketActivated(worldIndex.Value);                
            }           
            missle.gameObject.SetActive(true);
            _isActivated = true;
        }
        else if (other.tag == "Deactivator")
        {
            Deactivate();
        }
    }
}
