/*
 * When the component starts, puts the attached Renderer on the "Gameplay" sorting layer.
 */
using UnityEngine;

namespace GameLogic
{
    public class SortingOrderMono: MonoBehaviour
    {
        private void Start()
        {
            Renderer renderer = GetComponent<Renderer>();
            renderer.sortingLayerName = "Gameplay";
        }
    }
}
