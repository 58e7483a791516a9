/*
 * Flips the sign of Physics2D gravity's vertical part when ChangeGravity runs while GameController
 * allows spawning. A grounded player can always flip. A falling player can flip only if
 * FixedUpdate has set IsSafe after a raycast hit a Platform. ResetGravity points gravity downward
 * again and clears both flags.
 */
using UnityEngine;
using System.Linq;
using System;

public class GravityChanger : MonoBehaviour
{

	public GameObject player;
	public GravityPlayerScript playerController;
	public Action OnGravityChangeTrigger;
	public static GravityChanger instance = null;

	private bool IsSafe { get; set; }
	public bool IsGravityChanged { get; set; }

	void Awake()
	{
		instance = this;
		IsSafe = false;
	}

	public void ChangeGravity()
	{
		if (GameController.instance.CanSpawn)
		{
			if(playerController.State==GravityPlayerScript.PlayerState.Grounded)
			{
				_ChangeGravity();
				IsGravityChanged = true;
				// Clearing IsSafe here stops the check below from flipping gravity a second time
				// in the same call, which would cancel the first flip.
				IsSafe = false;
			}
			if (IsSafe)
			{
				_ChangeGravity();
			}
		}
	}

	private void _ChangeGravity()
	{
		SoundController.instance.PlayGravityChange();
		OnGravityChangeTrigger();
		var gravity = Physics2D.gravity;
		gravity.y *= -1;
		Physics2D.gravity = gravity;
	}
	void FixedUpdate()
	{
		if (playerController.State == GravityPlayerScript.PlayerState.Falling)
		{
			var direction = Physics2D.gravity.y > 0 ? new Vector2(3, 10) : new Vector2(3, -10);
			// IsGravityChanged is set by a grounded flip and cleared only by ResetGravity, so
			// mid-air flips are possible only before the first grounded flip after a reset.
			if (!IsGravityChanged)
			{
				var hits = Physics2D.RaycastAll(playerController.transform.position, direction).ToList();
				if (hits != null)
				{
					// An empty hit list leaves IsSafe unchanged from the previous physics step.
					if (hits.Count > 0)
					{
						if (hits.Any(r => r.collider != null && r.collider.CompareTag("Platform")))
						{
							IsSafe = true;
						}
						else
						{
							IsSafe = false;
						}
					}
				}
			}
		}
	}

	public void ResetGravity()
	{
		var gravity = Physics2D.gravity;
		// Forces a downward sign whatever the current one, so both -9.81 and 9.81 become -9.81.
		gravity.y = Mathf.Abs(gravity.y) * (-1);
		Physics2D.gravity = gravity;
		IsSafe = false;
		IsGravityChanged = false;
		playerController.Speed = 8.8f;
	}
}
