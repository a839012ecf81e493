/*
 * An obstacle that, once it passes an Activator trigger, slides toward world -Z each frame and
 * destroys other obstacles it hits. Activate resets it to its starting local position and
 * subscribes it to player death and revive messages, which pause and resume the motion and
 * animation; Deactivate, also reached through a Deactivator trigger, unsubscribes.
 */
using UnityEngine;

public class ObstacleMoving : Obstacle 
{
	private bool _isActivated = false;
	private Vector3 _basePosition;
	/// <summary>
	/// Static, so one value sets the speed of every moving obstacle.
	/// </summary>
	public static float Speed = 2f;
	public Animator animator;

	private bool _isPaused;

	public override InteractiveObjectType Type {
		get {
	    	return InteractiveObjectType.Obstacle;
	    }
	    protected set {}
	}

    void Awake()
    {
    	_basePosition = this.transform.localPosition;
    }

    void Start()
	{	
	}

	public override void Activate ()
	{
		base.Activate ();

		QuickCall<MsgOnPlayerKilled>.RegisterListener(OnPlayerKilled);
		QuickCall<MsgRevive>.RegisterListener(OnPlayerRevive);

		// Return to the local position taken in Awake, so each activation starts from the same
		// spot.
		this.transform.localPosition = _basePosition;
		_isActivated = false;
		_isPaused = false;

		animator.Play("Loop",0,0);
	}

	public override void Deactivate ()
	{
		base.Deactivate ();

		_isPaused = false;
		_isActivated = false;

		QuickCall<MsgOnPlayerKilled>.RemoveListner(OnPlayerKilled);
		QuickCall<MsgRevive>.RemoveListner(OnPlayerRevive);
	}

    void OnPlayerKilled(MsgOnPlayerKilled o)
    {
    	_isPaused = true;

    	animator.Play("Idle",0,0);
    }

    void OnPlayerRevive(MsgRevive o)
    {
    	_isPaused = false;

    	animator.Play("Loop",0,0);
    }

	void Update () 
	{
		if(!_isActivated || _isPaused)
			return;
		
		// Steps Speed * deltaTime along -Z, e.g. 2 * 0.02 = 0.04 units; the target is one unit
		// away, so a step never exceeds one unit.
		this.transform.position = Vector3.MoveTowards(this.transform.position, this.transform.position + Vector3.back, Speed * Time.deltaTime);
	}

	public override void Consume(){
	}

	public override void Destroy ()
	{
		base.Destroy ();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Obstacle" && _isActivated){
            other.GetComponent<Obstacle>().Destroy();
		}
		else if(other.tag == "Activator"){
			_isActivated = true;
		}
		else if(other.tag == "Deactivator"){
			Deactivate();
		}
	}
}
