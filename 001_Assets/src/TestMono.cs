/*
 * On Start, finds the scene objects named Quad, Image, Canvas and Sphere, logs Image's world
 * position twice, and moves Sphere to that position.
 */
using GameLogic;
using UnityEngine;
using Utils;

public class TestMono : MonoBehaviour
{
    void Start()
    {
        GameObject quad = RenderHelper.Find("Quad");

        GameObjectGui image = new GameObjectGui(RenderHelper.Find("Image"));

        GameObject canvas = RenderHelper.Find("Canvas");

        GameObject sphere = RenderHelper.Find("Sphere");

        Vector3 imagePosition = image.GetWorldPosition().Vector3;

        // A component-wise copy, so cloudPosition equals imagePosition and both log lines print
        // the same values.
        Vector3 cloudPosition = new Vector3(imagePosition.x, imagePosition.y, imagePosition.z);

        Debug.Log(LogHelper.Log(imagePosition));
        Debug.Log(LogHelper.Log(cloudPosition));
    
        sphere.transform.position = cloudPosition;
    }
}
