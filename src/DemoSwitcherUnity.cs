/*
 * Switches a demo scene between a character, a car and a tank. Start records each one's starting
 * pose. Each OnClick handler then resets its object to that pose, aims the shared orbit camera at
 * it with its own height, distance and angle, and shows only its panel. Other handlers load a
 * named scene and set keyboard input on all car controls at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoSwitcherUnity : MonoBehaviour 
{
	public CameraOrbitController mainCamera;
	
	public Transform character;
	public Transform car;
	public Transform tank;
	
	public GameObject panelCharacter;
	public GameObject panelCar;
	public GameObject panelTank;
	
	public JoystickUnity steeringWheel;
	public ManualGearboxUnity manualGearbox;
	public PedalUnity pedalAccelerate;
	public PedalUnity pedalBrake;
	
	private Vector3 startPosCharacter;
	private Quaternion startRotCharacter;

	private Vector3 startPosCar;
	private Quaternion startRotCar;
	
	private Vector3 startPosTank;
	private Quaternion startRotTank;
	
	public string nextSceneName = string.Empty;
	
	/// <summary>
	/// Start must run before any OnClick handler, because the handlers restore the poses captured
	/// here. Ending with OnClickCar makes the car the first selection.
	/// </summary>
	void Start()
	{
		startPosCharacter = character.position;
		startRotCharacter = character.rotation;
		startPosCar = car.position;
		startRotCar = car.rotation;
		startPosTank = tank.position;
		startRotTank = tank.rotation;
		
		panelCharacter.SetActive(false);
		panelTank.SetActive(false);
		panelCar.SetActive(true);
		
		OnClickCar();
	}
	
	public void OnClickCharacter()
	{
		// Each handler follows the same order: clear the camera target, reset the pose, reassign
		// the target with view settings, then swap the panels.
		mainCamera.target = null;
		character.position = startPosCharacter;
		character.rotation = startRotCharacter;
		mainCamera.target = character;
		mainCamera.offsetY = 5f;
		mainCamera.distance = 25f;
		mainCamera.SetAngle(new Vector3(45f, 0f, 0f));
		
		panelCharacter.SetActive(true);
		panelCar.SetActive(false);	
		panelTank.SetActive(false);	
	}
	
	public void OnClickCar()
	{
		mainCamera.target = null;
		
		// The car is moved through its Rigidbody and both velocities are zeroed, so it restarts at
		// rest instead of keeping its earlier speed.
		Rigidbody rb = car.GetComponent<Rigidbody>();
		rb.MovePosition(startPosCar);
		rb.MoveRotation(startRotCar);
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		
		mainCamera.target = car;
		mainCamera.offsetY = 0f;
		mainCamera.distance = 3f;
		mainCamera.SetAngle(new Vector3(15f, 0f, 0f));
		
		panelCharacter.SetActive(false);
		panelCar.SetActive(true);	
		panelTank.SetActive(false);	
	}
	
	public void OnClickTank()
	{
		mainCamera.target = null;
		
		Rigidbody rb = tank.GetComponent<Rigidbody>();
		// The tank's body is put to sleep while its Transform is set directly, then woken so
		// physics resumes from the restored pose.
		rb.Sleep();
		tank.position = startPosTank;
		tank.rotation = startRotTank;
		rb.WakeUp();
		
		mainCamera.target = tank;
		mainCamera.offsetY = 2f;
		mainCamera.distance = 7f;
		mainCamera.SetAngle(new Vector3(15f, 0f, 0f));
		
		panelCharacter.SetActive(false);
		panelCar.SetActive(false);	
		panelTank.SetActive(true);	
	}
	
	public void OnClickNextScene()
	{
		// nextSceneName defaults to empty, so it has to be set to a scene name before this handler
		// can load anything.
		SceneManager.LoadScene(nextSceneName);
	}
	
	public void OnCheckboxCarKeyboardControl(bool value)
	{
		// The single checkbox value goes to all four car controls, so the wheel, gearbox and both
		// pedals change input mode together.
		steeringWheel.isKeyboardForSteeringWheel = value;
			
		manualGearbox.isKeyboard = value;
		pedalAccelerate.isKeyboard = value;
		pedalBrake.isKeyboard = value;
	}
}
