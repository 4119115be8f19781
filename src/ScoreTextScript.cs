/*
 * A floating score label that drifts and fades out over fadeTime seconds, then destroys itself;
 * with fadeTime 1, alpha is 0.75 after 0.25 s.
 */
using UnityEngine;

public class ScoreTextScript : MonoBehaviour 
{
	public float fadeTime = 1f;
	float startTime;

	Vector3 moveDirection;

	UILabel label;

	void Start()
	{
		label = GetComponent<UILabel>();
		startTime = Time.time;
		// Scaled once by the first frame's deltaTime, then applied unchanged every frame.
		moveDirection = new Vector3(Random.Range(-0.5F, 0.5F) * Time.deltaTime, Random.Range(0.1F, 0.4F) * Time.deltaTime, 0);
	}

	void Update()
	{
		transform.Translate(moveDirection);
		float timer = 1.0F - (Time.time - startTime) / fadeTime;
        label.alpha = timer;

        if (timer <= 0)
		{
			Destroy(gameObject);
		}
	}
	
}
