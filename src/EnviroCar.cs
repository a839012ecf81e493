/*
 * Shows an environment car: activating it enables the object and schedules a horn 1.5 seconds
 * later, deactivating hides it and cancels that horn, and Destroy plays an effect before
 * deactivating. While active, it destroys obstacles it touches, with an explosion sound and camera
 * shake.
 */
using System;
using UnityEngine;

public class EnviroCar : BaseInteractiveObject
{
	public override InteractiveObjectType Type
	{
		get
		{
			return InteractiveObjectType.EnviroObject;
		}
		protected set
		{
		}
	}

	public override void Activate()
	{
		this.gameObject.SetActive(true);

		// Invoke finds the method by name, so the string must match PlayCarHorn exactly.
		Invoke("PlayCarHorn", 1.5f);
	}

	void PlayCarHorn()
	{
		MSingleton<SoundManager>.Instance.PlaySfxSeqence(Sfx_Sequence.carHorn, 0f);
	}

	public override void Deactivate()
	{
		// Stops a pending horn so a car hidden within 1.5 seconds stays silent.
		CancelInvoke("PlayCarHorn");
		this.gameObject.SetActive(false);
	}

	public override void Consume()
	{
	}

	public override void Destroy()
	{
		MSingleton<Fasade>.Instance.fxController.CreateOnDestroyFx(transform.position);
		this.Deactivate();

	}


	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Obstacle")
		{
			MSingleton<SoundManager>.Instance.PlaySingleSfx(Sfx_Single.SmallExplosion);
			MSingleton<Fasade>.Instance.fxController.ShakeCamera(ShakeType.GetHit, 0);
			// Needs every collider tagged Obstacle to carry an Obstacle component.
			other.GetComponent<Obstacle>().Destroy();
		}
	}

}
