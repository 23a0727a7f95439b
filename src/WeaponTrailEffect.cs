/*
 * Shows a sprite trail for each attack. Initialize creates a hidden trail copy, subscribes to the
 * notifier's attack-start event and scales both sizes by the distance from hand to hit point. Each
 * event waits attackDelay and then attaches the trail to the hand. Update moves, grows and fades
 * the trail until timeOn seconds pass, then hides it.
 */
using UnityEngine;
using System.Collections;

public partial class WeaponTrailEffect : MonoBehaviour
{
    public GameObject trailObjectReference;
    public Color initialColor = Color.white;
    public Vector3 initialScale = Vector3.one;
    public Vector3 finalScale = Vector3.one;
    public AnimationCurve alphaCurve = new AnimationCurve();
    public float attackDelay;
    public float timeOn = 0.5f;
    public float forwardSpeed;
    private Transform handAnchor;
    private GameObject trailObject;
    private SpriteRenderer trailRenderer;
    private float startTime;
    private float speed;

    public void Initialize(AnimationNotifier _notifier, Transform _handAnchor, Transform _hitPoint)
    {
        // Any missing argument leaves the component uninitialized, so no trail is created and
        // Update does nothing.
        if (_notifier == null || _handAnchor == null || _hitPoint == null)
            return;

        handAnchor = _handAnchor;
        _notifier.OnAttackStart += HandleOnAttackStart;
        trailObject = Instantiate(trailObjectReference);
        trailRenderer = trailObject.GetComponent<SpriteRenderer>();
        trailRenderer.color = initialColor;
        trailObject.SetActive(false);

        float _factor=1f;
        Vector3 _heightVector = _hitPoint.position - handAnchor.position;
        _factor = _heightVector.magnitude;

        // The scales are multiplied in place: a 2-unit distance turns (1,1,1) into (2,2,2), and a
        // second call would multiply them again.
        initialScale*=_factor;
        finalScale*=_factor;
    }

    void HandleOnAttackStart(float _value)
    {
        // -1 cancels a pending delayed start; a trail already showing keeps running until its time
        // ends.
        if (_value == -1f)
        {
            StopAllCoroutines();
            return;
        }

        StartCoroutine(DelayedStart());
    }

    void Update()
    {
        if (trailObject != null)
        {
            if (trailObject.activeSelf)
            {
                // After the trail is hidden, the rest of this frame still moves and fades it.
                if (Time.timeSinceLevelLoad > startTime + timeOn)
                {
                    trailObject.SetActive(false);
                }

                trailObject.transform.Translate(Vector3.right * forwardSpeed * Time.deltaTime, Space.Self);
                // speed is 1/timeOn, so each frame closes deltaTime/timeOn of the remaining gap.
                // At timeOn 0.5 and 60 fps that is about 3% per frame, which approaches finalScale
                // without landing on it exactly.
                trailObject.transform.localScale = Vector3.Lerp(trailObject.transform.localScale, finalScale, Time.deltaTime * speed);

                // Progress is clamped to 0–1: with timeOn 0.5, 0.25 s elapsed gives 0.5 as the
                // curve input.
                float _inverse = Mathf.InverseLerp(startTime, startTime + timeOn, Time.timeSinceLevelLoad);
                float _alpha = alphaCurve.Evaluate(_inverse);
                Color _color = trailRenderer.color;
                _color.a = _alpha;
                trailRenderer.color = _color;
            }
        }
    }

    System.Collections.IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(attackDelay);

        startTime = Time.timeSinceLevelLoad;

        trailObject.SetActive(true);

        trailObject.transform.localScale = initialScale;
        trailObject.transform.parent = handAnchor;
        // The trail is reset to the hand's origin with a 270° turn about local z, which sets the
        // local right axis that Update moves along.
        trailObject.transform.localRotation = Quaternion.identity * Quaternion.AngleAxis(270, Vector3.forward);
        trailObject.transform.localPosition = Vector3.zero;


        speed = 1 / timeOn;
        startTime = Time.timeSinceLevelLoad;

        Color _color = trailRenderer.color;
        // Full alpha lasts only until the next Update replaces it with the value from alphaCurve.
        _color.a = 1;
        trailRenderer.color = _color;
    }
}
