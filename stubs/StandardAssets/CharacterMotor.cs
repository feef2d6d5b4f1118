// Plain stand-in for Unity Standard Assets' CharacterMotor: walks, jumps and falls through its CharacterController.
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class CharacterMotor : MonoBehaviour
{
	public Vector3 inputMoveDirection = Vector3.zero;
	public bool inputJump = false;
	public float maxSpeed = 6f;
	public float jumpSpeed = 8f;
	public float gravity = 20f;

	private float verticalSpeed;

	void Update()
	{
		CharacterController controller = GetComponent<CharacterController>();
		if (controller.isGrounded)
		{
			verticalSpeed = inputJump ? jumpSpeed : 0f;
		}
		verticalSpeed -= gravity * Time.deltaTime;
		controller.Move((inputMoveDirection * maxSpeed + new Vector3(0f, verticalSpeed, 0f)) * Time.deltaTime);
	}
}
