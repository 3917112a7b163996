using UnityEngine;

/// <summary>
/// Drops the power-up pickups during the run. SpawnerManager enables it in Start; from then on,
/// every spawnTime seconds, it copies one of powerUps at random to a random point of the screen
/// and removes the copy after stayTime seconds if the hero has not picked it up. A boss's death
/// (onPowerStop) stops the drops; the next galaxy's first wave (SpawnerManager.onPowerStart)
/// starts them again.
/// </summary>
public class PowerUpProducer : MonoBehaviour
{
	/// <summary>Inactive pickup templates, each with its tag and power-up component.</summary>
	public GameObject[] powerUps;
	public float spawnTime = 15f;
	public float stayTime = 10f;
	/// <summary>Part of the screen kept free at each border, as a fraction of its size.</summary>
	public float border = 0.1f;

	private bool producing = true;
	private float timer;

	void Update()
	{
		if (!producing || powerUps == null || powerUps.Length == 0)
		{
			return;
		}

		timer += Time.deltaTime;
		if (timer < spawnTime)
		{
			return;
		}
		timer = 0f;

		Vector3 screenPoint = new Vector3(Random.Range(border, 1f - border) * Screen.width, Random.Range(border, 1f - border) * Screen.height, 0f);
		Vector3 position = Camera.main.ScreenToWorldPoint(screenPoint);
		position.z = 0f;

		GameObject clone = Instantiate(powerUps[Random.Range(0, powerUps.Length)], position, Quaternion.identity) as GameObject;
		clone.SetActive(true);
		Destroy(clone, stayTime);
	}

	void PowerStop()
	{
		producing = false;
	}

	void PowerStart()
	{
		producing = true;
		timer = 0f;
	}

	void OnEnable()
	{
		SpawnerManager.onPowerStart += PowerStart;
		Boss.onPowerStop += PowerStop;
		FrostyBoss.onPowerStop += PowerStop;
		JellyBossProperties.onPowerStop += PowerStop;
		SquidHead.onPowerStop += PowerStop;
	}

	void OnDisable()
	{
		SpawnerManager.onPowerStart -= PowerStart;
		Boss.onPowerStop -= PowerStop;
		FrostyBoss.onPowerStop -= PowerStop;
		JellyBossProperties.onPowerStop -= PowerStop;
		SquidHead.onPowerStop -= PowerStop;
	}
}
