/*
 * On awake, shows a randomly chosen sprite from the collection, matched by name.
 */
using UnityEngine;

public class LoadingTextures : MonoBehaviour {

	public UISprite sprite;
	public Sprite[] spriteCollection;

	void Awake()
	{
		// The integer Random.Range excludes its upper bound, so every index is valid.
		sprite.spriteName = spriteCollection[Random.Range (0, spriteCollection.Length)].name;
	}
}
