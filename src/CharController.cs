/*
 * Moves, turns and fires a character from input handed in through OnMove, OnRotate and Shoot,
 * which Update consumes each frame. Horizontal velocity and jumps are set only while grounded,
 * gravity always accumulates, and turning eases toward the stick direction.
 */
using UnityEngine;

public class CharController : MonoBehaviour {

	public float speed = 6.0f;
   	public float jumpSpeed = 8.0f;
   	public float gravity = 20.0f;
	
	public Object shellPrefab;
	public Transform gun;
	public float angleRotation = 45f;
	public float powerShoot = 250f;
	public float delayShoot = 0.5f;

	private float timer;
	private bool isShoot = false;
	private
   	CharacterController chcr;
	private Vector2 deltaMove;
	private Vector2 deltaRot;
	private Vector3 moveDir;
	// Use this for initialization
	void Start () {
    	chcr = GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// A shot request waits until delayShoot seconds have passed since the last shot, and fires
		// at once after a long idle.
		if(isShoot && timer >= delayShoot){
			GameObject go = (GameObject)Instantiate(shellPrefab, gun.position + gun.forward*1.8f, Quaternion.identity);
			Collider col = GetComponent<Collider>();
			
			Physics.IgnoreCollision(col, go.GetComponent<Collider>());
			Rigidbody rb = go.GetComponent<Rigidbody>();
			rb.AddRelativeForce(gun.forward*powerShoot, ForceMode.Impulse);
			isShoot = false;
			timer = 0f;
	   }
		
	   if (chcr.isGrounded) {
			moveDir = new Vector3(deltaMove.x, 0, deltaMove.y);
			moveDir *= speed;
			if (Input.GetButton("Jump"))
				moveDir.y = jumpSpeed;
	   }
	   // moveDir is kept between frames, so the fall speed grows while airborne.
	   moveDir.y -= gravity * Time.deltaTime;
	   chcr.Move(moveDir*Time.deltaTime);
	   
	   // Stick input of 0.5 or less on both axes is ignored.
	   if(Mathf.Abs(deltaRot.x) > 0.5f || Mathf.Abs(deltaRot.y) > 0.5f){
			Vector3 newForward = new Vector3(deltaRot.x, 0f, deltaRot.y);
	   		Quaternion newRot = Quaternion.LookRotation(newForward);
			transform.rotation = Quaternion.Lerp(transform.rotation, newRot, Time.deltaTime*2f);
	   }
		// Input lasts one frame, so callers must resend it every frame to keep moving or turning.
		deltaMove = Vector2.zero;
		deltaRot = Vector2.zero;
	}
	public void OnMove(Vector2 delta){
		deltaMove = delta;
	}
	public void OnRotate(Vector2 rot){
		deltaRot = rot;
	}
	public void Shoot(){
		isShoot = true;
	}
}
