/*
 * Emits one particle from the child particle system every 0.2 seconds, starting after the first
 * frame ends.
 */
using UnityEngine;
using System.Collections;

namespace SWS {
	
	public class PathIndicator : MonoBehaviour {
		public float modRotation = 0;
		private ParticleSystem pSys;
		
		private void Start() {
			pSys = this.GetComponentInChildren<ParticleSystem>();
			StartCoroutine("EmitParticles");
		}
		
		private IEnumerator EmitParticles() {
			yield return new WaitForEndOfFrame();
			while(true) {
				// Particle rotation is in radians, so the yaw plus the modRotation offset is
				// converted from degrees.
				float rot = (transform.eulerAngles.y + modRotation) * Mathf.Deg2Rad;
				pSys.startRotation = rot;
				pSys.Emit(1);
			
				yield return new WaitForSeconds(0.2f);
			}
		}
	}
}
