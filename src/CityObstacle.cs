/*
 * Gives a map obstacle an id, a selection punch effect and an editor outline of its footprint.
 */
using System.Runtime;
using DG.Tweening;
using UnityEngine;

public partial class CityObstacle : MonoBehaviour
{
    
	public string GetId()
    {
        // The id is the position text, so two obstacles at the same spot share it.
        return transform.position.ToString();
    }

    public void SelectionAnimation()
    {
        transform.DOKill(true);
        transform.DOPunchScale(new Vector3(0.2f, 0.4f, 0.2f), 0.3f);

        if (resource.type == ResourceTypes.WOOD)
        {
            SoundManager.Instance.Play2DSound(woodObstacleSelected, SoundManager.SoundMangerAudiomixers.OBSTACLES);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        // The box spans twice xSize and ySize, 5 units high.
        Gizmos.DrawWireCube(transform.position, new Vector3(xSize * 2f, 5, ySize * 2f));
    }
}
