/*
 * Hooks called when an object is spawned and when it is despawned.
 */
using UnityEngine;

public interface IF3DMono
{
	void OnSpawned();

	void OnDespawned();
}
