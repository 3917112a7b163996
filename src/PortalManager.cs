using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The portal that opens when a boss dies. portals holds one portal object a galaxy, indexed by
/// the galaxy it leads to, which is the boss's id (the Zerganoid Queen 1, the Jellypod 2, the Omega
/// Hunter 3, the Frosty King 0). OpenPortal shows that portal and switches on this object's
/// trigger collider; when the hero (tag "Bob") is in it once the dying boss is gone (nothing is
/// left under the spawner's SpawnParent), the portal closes, the screen fades to black, the
/// background and the spawner switch to the new galaxy and SpawnerManager.PortalContinue plays the
/// rest of the passage and starts the waves again.
/// </summary>
public class PortalManager : MonoBehaviour
{
	public SpawnerManager spawnerManager;
	public GamePlayManager gamePlayManager;
	public GameObject[] portals;
	public Collider2D portalCollider;

	private int openId = -1;

	void Start()
	{
		if (openId < 0)
		{
			portalCollider.enabled = false;
		}
	}

	public void OpenPortal(int bossId)
	{
		openId = bossId;
		portals[bossId].SetActive(true);
		portalCollider.enabled = true;
	}

	void OnTriggerStay2D(Collider2D other)
	{
		OnTriggerEnter2D(other);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (openId < 0 || other.tag != "Bob" || spawnerManager.SpawnParent.transform.childCount > 0)
		{
			return;
		}

		int galaxy = openId;
		openId = -1;
		portals[galaxy].SetActive(false);
		portalCollider.enabled = false;

		// SpawnerManager.NewGalaxy fades these back and hides the transition when it is done.
		spawnerManager.newTransition.SetActive(true);
		HOTween.PlayForward("PortalBlack");
		HOTween.PlayForward("PortalBlack2");

		if (gamePlayManager != null)
		{
			gamePlayManager.ChangeBackground(galaxy);
		}
		spawnerManager.GalaxySwitch();
		spawnerManager.PortalContinue();
	}
}
