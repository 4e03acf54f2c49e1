/*
 * Puzzle grid with setup, a per-frame update and access to its center GameObject.
 */
using UnityEngine;

namespace GameLogic
{
    public interface IPuzzleGridManager
    {
        void OnUpdate(float elapse);

        GameObject GetCenterGameObject();

        void Init();
    }
}
