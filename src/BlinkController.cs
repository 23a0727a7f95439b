/*
 * Drives four eyelid transforms through a repeating blink by turning each one about its local up
 * axis, on top of the rotation it had when Initialize ran. Initialize records those base rotations
 * and opens the lids. StartBlinking then begins a chain of coroutines: WaitForClose waits a random
 * time and aims the lids at the closed angles, Blink steps the angles once per frame, and
 * WaitForOpen holds the lids shut before aiming them open again. Each coroutine starts the next
 * one and then ends. LateUpdate writes the latest target rotations every frame, once Initialize
 * has run.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public partial class BlinkController : MonoBehaviour
{
    /// <summary>
    /// A time drawn at random between min and max each time it is set.
    /// </summary>
    [System.Serializable]
    public class RandomTime
    {
        public float min = 2f;
        public float max = 5f;
        public float value;

        /// <summary>
        /// Draws a new value between min and max and keeps it in value, so with the defaults each
        /// wait lasts between 2 and 5 seconds.
        /// </summary>
        public float SetWithRandomValue()
        {
            value = Random.Range(min, max);
            return value;
        }
    }

    /// <summary>
    /// In the editor, makes Awake initialize and start blinking without an outside call.
    /// </summary>
    public bool testBlink;
    // Keeps the controller on in thumbnails that do not blink, so the lids still take their open pose.
    public bool setStartPositionInThumbnails;
    public Transform upEyelidLeft;
    public Transform upEyelidRight;
    public Transform downEyelidLeft;
    public Transform downEyelidRight;
    public float openAngleUp;
    public float closedAngleUp;
    public float openAngleDown;
    public float closedAngleDown;
    /// <summary>
    /// Degrees per second for both lids; at 600 and 60 frames per second, each Blink step moves 10
    /// degrees.
    /// </summary>
    public float eyelidSpeed = 600f;
    public float timeEyesClosed = 0.1f;
    public RandomTime timeWithoutBlink = new RandomTime();
    /// <summary>
    /// Base rotations captured by Initialize; every open or closed angle is applied as an offset
    /// from these.
    /// </summary>
    private Quaternion originalRotationUp_L;
    private Quaternion originalRotationUp_R;
    private Quaternion originalRotationDown_L;
    private Quaternion originalRotationDown_R;
    /// <summary>
    /// Written by Blink and applied by LateUpdate, so the lids hold their last pose between steps.
    /// </summary>
    private Quaternion targetRotationUp_L;
    private Quaternion targetRotationUp_R;
    private Quaternion targetRotationDown_L;
    private Quaternion targetRotationDown_R;
    private float currentAngleUp;
    private float currentAngleDown;
    private float targetAngleUp;
    private float targetAngleDown;
    private bool isInitialized;
    /// <summary>
    /// Remembers that blinking was asked for, so OnEnable can restart the chain that disabling the
    /// object stopped.
    /// </summary>
    private bool doBlink;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        if (Application.isEditor && testBlink) Initialize();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize()
    {
        originalRotationUp_L = upEyelidLeft.localRotation;
        originalRotationUp_R = upEyelidRight.localRotation;
        originalRotationDown_L = downEyelidLeft.localRotation;
        originalRotationDown_R = downEyelidRight.localRotation;
        upEyelidLeft.localRotation = originalRotationUp_L * Quaternion.AngleAxis(openAngleUp, Vector3.up);
        upEyelidRight.localRotation = originalRotationUp_R * Quaternion.AngleAxis(openAngleUp, Vector3.up);
        downEyelidLeft.localRotation = originalRotationDown_L * Quaternion.AngleAxis(openAngleDown, Vector3.up);
        downEyelidRight.localRotation = originalRotationDown_R * Quaternion.AngleAxis(openAngleDown, Vector3.up);
        // The targets start at the open pose, so the first LateUpdate does not snap the lids back
        // to their base rotation.
        targetRotationUp_L = upEyelidLeft.localRotation;
        targetRotationUp_R = upEyelidRight.localRotation;
        targetRotationDown_L = downEyelidLeft.localRotation;
        targetRotationDown_R = downEyelidRight.localRotation;
        currentAngleUp = openAngleUp;
        currentAngleDown = openAngleDown;
        isInitialized = true;
        if (Application.isEditor && testBlink) StartBlinking();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void StartBlinking()
    {
        // Coroutines cannot start on an inactive object, but doBlink is still set, so OnEnable
        // starts the cycle later.
        if (gameObject.activeInHierarchy) StartCoroutine(WaitForClose());
        doBlink = true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void StopBlinking()
    {
        // Breaks the chain at whatever phase it is in; LateUpdate keeps writing the last targets,
        // so the lids freeze where they are.
        StopAllCoroutines();
        doBlink = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LateUpdate()
    {
        if (!isInitialized) return;
        upEyelidLeft.localRotation = targetRotationUp_L;
        upEyelidRight.localRotation = targetRotationUp_R;
        downEyelidLeft.localRotation = targetRotationDown_L;
        downEyelidRight.localRotation = targetRotationDown_R;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerator Blink()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // MoveTowards never overshoots, so the angle lands exactly on its target and the
            // checks below can match it.
            currentAngleUp = Mathf.MoveTowards(currentAngleUp, targetAngleUp, Time.deltaTime * eyelidSpeed);
            currentAngleDown = Mathf.MoveTowards(currentAngleDown, targetAngleDown, Time.deltaTime * eyelidSpeed);
            targetRotationUp_L = originalRotationUp_L * Quaternion.AngleAxis(currentAngleUp, Vector3.up);
            targetRotationUp_R = originalRotationUp_R * Quaternion.AngleAxis(currentAngleUp, Vector3.up);
            targetRotationDown_L = originalRotationDown_L * Quaternion.AngleAxis(currentAngleDown, Vector3.up);
            targetRotationDown_R = originalRotationDown_R * Quaternion.AngleAxis(currentAngleDown, Vector3.up);
            // Only the upper angle decides the phase; the lower lid may still be moving if its
            // span differs.
            if (Mathf.Approximately(currentAngleUp, closedAngleUp))
            {
                StartCoroutine(WaitForOpen());
                yield break;
            }

            if (Mathf.Approximately(currentAngleUp, openAngleUp))
            {
                StartCoroutine(WaitForClose());
                yield break;
            }

            // Neither end is reached yet, so a fresh Blink takes the next step; the loop body
            // never runs twice.
            StartCoroutine(Blink());
            yield break;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerator WaitForOpen()
    {
        yield return new WaitForSeconds(timeEyesClosed);
        targetAngleUp = openAngleUp;
        targetAngleDown = openAngleDown;
        StartCoroutine(Blink());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerator WaitForClose()
    {
        // A new random wait is drawn for every blink.
        var timeSecondsWaitForClose = timeWithoutBlink.SetWithRandomValue();
        yield return new WaitForSeconds(timeSecondsWaitForClose);
        targetAngleUp = closedAngleUp;
        targetAngleDown = closedAngleDown;
        StartCoroutine(Blink());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        // Clears any running chain so that two cycles never run at once, then restarts from the
        // wait before closing.
        if (doBlink)
        {
            StopAllCoroutines();
            StartCoroutine(WaitForClose());
        }
    }
}
