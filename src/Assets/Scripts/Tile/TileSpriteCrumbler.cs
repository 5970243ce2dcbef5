/*
 * Drops a tile's sprites from a given position with constant downward acceleration while fading
 * them out, then destroys the object when the fall duration ends.
 */
using System.Collections;
using UnityEngine;

public class TileSpriteCrumbler : MonoBehaviour
{
	[SerializeField] private float _fallDuration = 2f;
	// World units per second squared
	[SerializeField] private float _gravity = 4f;

	public void Drop(Vector3 position)
	{
		transform.position = position;
		StartCoroutine(Fall());
	}

	private IEnumerator Fall()
	{
		SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		float speed = 0f;
		for (float time = 0f; time < _fallDuration; time += Time.deltaTime)
		{
			// Speed grows every frame, so after 1 second at gravity 4 the sprites fall at 4 units
			// per second. Alpha drops linearly toward 0.
			speed += _gravity * Time.deltaTime;
			transform.position = transform.position - new Vector3(0f, speed * Time.deltaTime);
			for (int i = 0; i < spriteRenderers.Length; i++)
			{
				spriteRenderers[i].color = spriteRenderers[i].color.WithAlpha(1f - time / _fallDuration);
			}
			yield return null;
		}
		Destroy(gameObject);
	}
}
