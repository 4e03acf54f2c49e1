using UnityEngine;

namespace GameLogic
{
    public interface IPuzzleGridManager
    {
        void OnUpdate(float a);

        GameObject GetCenterGameObject();

        void Init();
    }
}
