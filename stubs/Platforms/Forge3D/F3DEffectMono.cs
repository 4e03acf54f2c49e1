// Stand-in for the FORGE3D effect component of the Forge3d prefabs (compiled into Assembly-CSharp, as Unity compiles asset-store scripts): the effect is shown while it is spawned.
using UnityEngine;

public class F3DEffectMono : MonoBehaviour, IF3DMono
{
	public void OnSpawned()
	{
		gameObject.SetActive(true);
	}

	public void OnDespawned()
	{
		gameObject.SetActive(false);
	}
}
