/*
 * Turns a draggable UI knob into an H-pattern gear lever for the current vehicle. OnDragEnd tests
 * which gear slot collider holds the pointer, snaps the knob onto that slot and writes the chosen
 * drivetrain gear index to the vehicle controller's gear_to_change. A gear is taken only while
 * clutch is above zero; otherwise the knob drops to neutral. Update drops the knob to neutral
 * whenever the pointer leaves the container. ReturnToN sets neutral straight on the drivetrain.
 */
using System;
using UnityEngine;

public class HShifter : UIDragDropItem
{
	public MainGameplay main;

	public Collider container_collider;

	public Collider gear_1;

	public Collider gear_2;

	public Collider gear_3;

	public Collider gear_4;

	public Collider gear_5;

	public Collider gear_6;

	public Collider gear_r;

	public Collider gear_n;

	public Transform pointer;

	private void OnDragEnd()
	{
		Debug.Log("drag end");
		// Slots are tested in the order 1 to 6, then R, then N, so if slot colliders overlap, the
		// first match in that order wins.
		if (this.main.vehicles[this.main.currVehicle].vehicleController.clutch > 0f)
		{
			if (this.gear_1.bounds.Contains(this.pointer.position))
			{
				Debug.Log("Gear 1");
				base.transform.position = this.gear_1.transform.position;
				// gear_to_change uses drivetrain indices: reverse is 0, neutral is 1 and forward
				// gear n is n+1, so gear 3 gives 4.
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 2;
			}
			else if (this.gear_2.bounds.Contains(this.pointer.position))
			{
				Debug.Log("Gear 2");
				base.transform.position = this.gear_2.transform.position;
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 3;
			}
			else if (this.gear_3.bounds.Contains(this.pointer.position))
			{
				Debug.Log("Gear 3");
				base.transform.position = this.gear_3.transform.position;
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 4;
			}
			else if (this.gear_4.bounds.Contains(this.pointer.position))
			{
				Debug.Log("Gear 4");
				base.transform.position = this.gear_4.transform.position;
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 5;
			}
			else if (this.gear_5.bounds.Contains(this.pointer.position))
			{
				Debug.Log("Gear 5");
				base.transform.position = this.gear_5.transform.position;
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 6;
			}
			else if (this.gear_6.bounds.Contains(this.pointer.position))
			{
				Debug.Log("Gear 6");
				base.transform.position = this.gear_6.transform.position;
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 7;
			}
			else if (this.gear_r.bounds.Contains(this.pointer.position))
			{
				Debug.Log("Gear R");
				base.transform.position = this.gear_r.transform.position;
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 0;
			}
			else if (this.gear_n.bounds.Contains(this.pointer.position))
			{
				Debug.Log("Gear N");
				base.transform.position = this.gear_n.transform.position;
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 1;
			}
			else
			{
				Debug.Log("Gear N");
				base.transform.position = this.gear_n.transform.position;
				this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 1;
			}
		}
		else
		{
			Debug.Log("No clutch, return to N");
			base.transform.position = this.gear_n.transform.position;
			this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 1;
		}
		// Turns the knob's collider back on after the drop so it can be grabbed again.
		this.mCollider.enabled = true;
	}

	private void Update()
	{
		// This runs every frame whether or not a drag is active, so gear_to_change is held at
		// neutral for as long as the pointer stays outside the container.
		if (!this.container_collider.bounds.Contains(this.pointer.position))
		{
			base.StopDragging(base.gameObject);
			base.transform.position = this.gear_n.transform.position;
			this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 1;
		}
	}

	public void ReturnToN()
	{
		base.transform.position = this.gear_n.transform.position;
		// Clutch is 1 while neutral is written and ends at 0. Later drops then snap back to N
		// until the clutch is raised again.
		this.main.vehicles[this.main.currVehicle].vehicleController.clutch = 1f;
		this.main.vehicles[this.main.currVehicle].vehicleController.gear_to_change = 1;
		this.main.vehicles[this.main.currVehicle].vehicleController.drivetrain.gear = 1;
		this.main.vehicles[this.main.currVehicle].vehicleController.clutch = 0f;
	}
}
