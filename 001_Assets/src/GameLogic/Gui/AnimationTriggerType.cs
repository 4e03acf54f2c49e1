/*
 * Names the triggers a GUI animation can receive, including IdleJimJim and StopJimJim.
 */
namespace GameLogic
{
    public enum AnimationTriggerType
    {
        Click,
        Show,
        ShowInstantly,
        Hide,
        Over,
        Selected,
        IdleJimJim,
        StopJimJim,
        Visible
    }
}
