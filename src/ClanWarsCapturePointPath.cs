/*
 * Colors the path line between two capture points by who holds its ends: the clan color when the
 * player's team owns both, an attack color when it owns one, and a neutral color otherwise.
 */
using UnityEngine;

public partial class ClanWarsCapturePointPath : MonoBehaviour
{
    public void Refresh()
    {
        ConfigurePath();
    }

    private void ConfigurePath()
    {
        // Both ends must be MYTEAM for the clan color; the attack check below then needs just one
        // owned end.
        if (pointA.capturePoint.Owner == CapturePointOwner.MYTEAM && pointB.capturePoint.Owner == CapturePointOwner.MYTEAM)
        {
            ChangeLineRendererColor(myClanColor);
        }
        else if (pointA.capturePoint.Owner == CapturePointOwner.MYTEAM || pointB.capturePoint.Owner == CapturePointOwner.MYTEAM)
        {
            ChangeLineRendererColor(canAttackColor);
        }
        else
        {
            ChangeLineRendererColor(neutralColor);
        }
    }

    private void ChangeLineRendererColor(Color _color)
    {
        // Start and end get the same color, so the line is drawn in one solid color.
        pathLineRenderer.startColor = _color;
        pathLineRenderer.endColor = _color;
    }
}
