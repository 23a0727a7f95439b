/*
 * Shows a skill's icon above the executing fighter's head, with optional particles at the fighter,
 * and destroys both when the action finishes or after a fixed delay. Initialize must run before
 * Update, which reads the camera transform it caches.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class ActionWorldIcon : MonoBehaviour
{
    public void Initialize(SkillScriptableObject _skill, ActionController _action)
    {
        action = _action;
        SetIcon(_skill.spriteIcon);
        Place(_action.Executer);
        Effects(_action.Executer);
        // A zero delay ties removal to the action's finish event; any other value removes the icon
        // after that many seconds.
        if (timeToRemove == 0)
            action.OnActionFinishes += HandleOnSkillFinishes;
        else
            StartCoroutine(DelayedDisabled(timeToRemove));
        cameraTransform = Camera.main.transform;
        transform.localScale = Vector3.one * scale;
    }
    private void Place(AbstractFighter _fighter)
    {
        transform.SetParent(_fighter.GetHead(), false);
        transform.localPosition = Vector3.zero;
        // The offset is added in world space after snapping to the head, so it always raises the
        // icon straight up.
        transform.position += Vector3.up * yOffset;

    }
    private void SetIcon(Sprite _newIcon)
    {
        icon.sprite = _newIcon;
    }
    private void Effects(AbstractFighter _fighter)
    {
        Vector3 pos = _fighter.MyTransform.position;
        if (actionParticles != null)
        {
            instancedParticles = Instantiate(actionParticles, pos, Quaternion.identity);
            instancedParticles.transform.parent = _fighter.MyTransform;
            instancedParticles.transform.forward = Vector3.up;
        }
    }
    IEnumerator DelayedDisabled(float _delay)
    {
        yield return new WaitForSeconds(_delay);
        // Reuses the finish handler; removing a handler that was never subscribed leaves the event
        // unchanged.
        HandleOnSkillFinishes(action);
    }
    private void HandleOnSkillFinishes(ActionController _action)
    {
        _action.OnActionFinishes -= HandleOnSkillFinishes;
        if(instancedParticles != null)
            Destroy(instancedParticles.gameObject);
        Destroy(gameObject);
    }
    private void Update()
    {
        // Turns the icon with the camera every frame.
        transform.forward = -cameraTransform.forward;
    }
}
