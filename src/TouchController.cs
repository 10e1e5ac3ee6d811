/*
 * The player's tap: a mouse press or a new touch becomes the Touched event, except while the
 * welcome or membership popup is open. Animation clips tap through Touch_All as well.
 */
using UnityEngine;

public class TouchController : EventSingleton<TouchController>
{
    public bool isWelcome;
    public bool isMembership;

    void Update()
    {
        if (isWelcome || isMembership)
            return;

        bool tapped = Input.GetMouseButtonDown(0);
        for (int i = 0; i < Input.touchCount && !tapped; i++)
            tapped = Input.GetTouch(i).phase == TouchPhase.Began;

        if (tapped)
            Touch_All();
    }

    public void Touch_All()
    {
        NJUtil.SendGameEvent(GameEventType.Touched);
    }
}
