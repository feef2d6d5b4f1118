/*
 * Every two seconds, moves this object to a random local position at height 45, with integer x and
 * z from -200 to 199.
 */
using UnityEngine;

[System.Serializable]
public class RandomLightningPositionMobile : MonoBehaviour

	{
		public float timer = 0;
		
		public virtual void Start ()
		{
		}
		
		public virtual void Update ()
		{
			timer += Time.deltaTime;
			if (timer >= 2)
			{
				this.transform.localPosition = new Vector3 (Random.Range (-200, 200), 45, Random.Range (-200, 200));
				timer = 0;
			}
		}
		
		public virtual void Main ()
		{
		}
	}
