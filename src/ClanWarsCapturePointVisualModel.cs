/*
 * Applies capture point state to the model's scene objects. It tints the first material, toggles
 * the target and attack markers, and picks the attack marker's material by owner.
 */
using UnityEngine;

public partial class ClanWarsCapturePointVisualModel : MonoBehaviour
{
    public void SetVisualColors(Color _color)
    {
        // Renderer.materials hands back instanced copies, so this tint changes only this renderer.
        coloredMeshRenderer.materials[0].color = _color;
    }

    public void SetAsTeamTarget(bool _isTarget)
    {
        targetObject.SetActive(_isTarget);
    }
    public void CanBeAttacked(bool _toggle)
    {
        canBeAttacked.SetActive(_toggle);

        // This reads the model's own owner field, which is separate from the visual's owner.
        if (owner == CapturePointOwner.MYTEAM)
        {
            canBeAttacked.GetComponent<SpriteRenderer>().material = isMineMaterial;
        }
        else
        {
            canBeAttacked.GetComponent<SpriteRenderer>().material = canBeAttackedMaterial;
        }
    }
}
