using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterMotor))]
[AddComponentMenu("Character/FPS Input Controller")]
public class FPSInputController : MonoBehaviour
{
    private CharacterMotor motor;

    // Use this for initialization
    public virtual void Awake()
    {
        // RequireComponent ensures the motor exists on this object.
        motor = (CharacterMotor)GetComponent(typeof(CharacterMotor));
    }

    // Update is called once per frame
    public virtual void Update()
    {
        //Get input vector from kayboard or analog stick and make it length 1 at most
        Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // A zero vector is skipped to avoid dividing by zero length.
        if (directionVector != Vector3.zero)
        {
            //Get the length of the directon vector and then normalize it
            //Dividing by the length is cheaper than normalizing when we already have the length anyway
            float directionLength = directionVector.magnitude;
            directionVector = directionVector / directionLength;

            //Make sure the length is no bigger than 1
            directionLength = Mathf.Min(1, directionLength);

            //Make the input vector more sensetive towards the extremes and less sensetive in the middle
            //This makes it easier to control slow speed when using analog sticks
            directionLength = directionLength * directionLength;

            //Multiply the normalized direction vector by the modified length
            directionVector = directionVector * directionLength;
        }

        //Apply the direction to the CharacterMotor
        motor.inputMoveDirection = transform.rotation * directionVector;
        // GetButton is true every frame while held, not only on press.
        motor.inputJump = Input.GetButton("Jump");
    }

    public virtual void Main()
    {
    }
}
