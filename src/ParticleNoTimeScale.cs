/*
 * Keeps a particle system animating while the game is paused by simulating it with unscaled time
 * whenever timeScale drops below 0.01.
 */
using UnityEngine;

public class ParticleNoTimeScale : MonoBehaviour 
{	
	ParticleSystem particle;
	ParticleSystemRenderer psRenderer;
		
	void Awake () 
	{
		particle = GetComponent<ParticleSystem>();
		psRenderer = GetComponent<ParticleSystemRenderer>();
		psRenderer.sortingOrder = 1;
	}
	
	void Update () 
	{
		if(Time.timeScale < 0.01F) particle.Simulate(Time.unscaledDeltaTime, true, false); 
	}  
}
