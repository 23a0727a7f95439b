/*
 * Plays the arrow's animation when a collider enters its trigger, but only between the start of a
 * spin and the collection of its result, which it tracks through the minigame's static events. Its
 * sound plays on every entry, spinning or not. Callers set the clips' speed and direction from
 * outside.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class SpinArrowController : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        arrowAnimation = this.GetComponent<Animation>();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        // Static events keep a reference to each handler, so OnDisable removes every one added
        // here.
        SpinMinigameFsm.OnSpinStartRunning += SpinMinigameFsm_OnSpinStartRunning;
        SpinMinigameFsm.OnRewardCollected += SpinMinigameFsm_OnRewardCollected;
        SpinMinigameFsm.OnDeadCollected += SpinMinigameFsm_OnDeadCollected;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
        SpinMinigameFsm.OnSpinStartRunning -= SpinMinigameFsm_OnSpinStartRunning;
        SpinMinigameFsm.OnRewardCollected -= SpinMinigameFsm_OnRewardCollected;
        SpinMinigameFsm.OnDeadCollected -= SpinMinigameFsm_OnDeadCollected;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnDeadCollected()
    {
        detectCollision = false;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnRewardCollected(SpinPiece obj)
    {
        detectCollision = false;
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnSpinStartRunning()
    {
        detectCollision = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnTriggerEnter()
    {
        if (arrowSound != null){
            SoundManager.Instance.Play2DSound(arrowSound);
        }
        if (detectCollision && arrowAnimation != null)
        {
            // Play with no argument uses the default clip, which ChangeAnimationDirection selects.
            arrowAnimation.Play();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeAnimationSpeed(float _speed)
    {
        // Both clips get the same speed so switching direction keeps the pace; this assumes Start
        // has already set arrowAnimation.
        arrowAnimation["Spin_Arrow_Move"].speed = _speed;
        arrowAnimation["Spin_Arrow_Move_Left"].speed = _speed;
    }
    
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeAnimationDirection(float direction)
    {
        // Only exactly -1 selects the left clip; any other value, such as 1, 0 or -0.5, selects
        // the default one.
        if (direction == -1)
        {
            arrowAnimation.clip = arrowAnimation.GetClip("Spin_Arrow_Move_Left");
        } else
        {
            arrowAnimation.clip = arrowAnimation.GetClip("Spin_Arrow_Move");
        }
    }
}
