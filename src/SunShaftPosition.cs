using UnityEngine;
using UnityStandardAssets.ImageEffects;


public class SunShaftPosition : MonoBehaviour
{
    public SunShafts sunShaftScript;
    public GameObject uniStormSun;

    // Use this for initialization
    void Start()
    {
        // Needs a scene object named SunGlow and a SunShafts effect on this camera.
        uniStormSun = GameObject.Find("SunGlow");
        sunShaftScript = GetComponent<Camera>().GetComponent<SunShafts>();
        sunShaftScript.sunTransform = uniStormSun.transform;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
