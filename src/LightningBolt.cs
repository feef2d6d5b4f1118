/*
 * Plays a short lightning flash by swapping the renderer's material on a timer and then destroying
 * its GameObject.
 */
using UnityEngine;

[System.Serializable]
public class LightningBolt
	:MonoBehaviour {
	public Material lightningBolt1;
	public Material lightningBolt2;
	public Material lightningBolt3;
	float timer;
	public virtual void Start () {
	}
	public virtual void Update () {
		timer += Time.deltaTime;
		// The checks are cumulative and the last one passed wins: the starting material until 0.12
		// s, then 2, 3, 2, 1, and removal at 0.6 s.
		if(timer >= 0.12f){
				GetComponent<Renderer>().material = lightningBolt2;
		}
		if(timer >= 0.24f){
				GetComponent<Renderer>().material = lightningBolt3;
		}
		if(timer >= 0.36f){
				GetComponent<Renderer>().material = lightningBolt2;
		}
		if(timer >= 0.48f){
				GetComponent<Renderer>().material = lightningBolt1;
		}
		if(timer >= 0.6f){
			Destroy(this.gameObject);
		}	
	}
	public virtual void Main () {

	}
	
}
