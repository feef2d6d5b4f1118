using UnityEngine;
using System;

/// <summary>
/// Turns the Horizontal/Vertical axes and the Jump button into CharacterMotorGIPROXY input each
/// frame.
/// </summary>
[AddComponentMenu("Character/FPS Input Controller GIPROXY")]
[RequireComponent(typeof(CharacterMotorGIPROXY))]
[System.Serializable]

public class FPSInputControllerGIPROXY : MonoBehaviour
{
	private CharacterMotorGIPROXY motor;
		
	public virtual void  Awake () {
		motor = (CharacterMotorGIPROXY)GetComponent(typeof(CharacterMotorGIPROXY));
	}
	
	public virtual void  Update () {
		// Input is local; the object's rotation turns it into world space before it reaches the
		// motor.
		Vector3 directionVector = new Vector3( Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical") );
		// Skipping zero input avoids dividing by a zero length.
		if (directionVector != Vector3.zero) {
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			float directionLength = directionVector.magnitude;
			// Full diagonal input (1, 0, 1) has length about 1.41 and is clamped to 1; a length of
			// 0.5 becomes 0.25 after squaring.
			directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
			directionVector = directionVector * directionLength;
		}
		
		// Apply the direction to the CharacterMotor
		motor.inputMoveDirection = transform.rotation * directionVector;

		motor.inputJump = Input.GetButton("Jump");
	}

	public virtual void Main ()
	{
		
	}
	
	    
}
