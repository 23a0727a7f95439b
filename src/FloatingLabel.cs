/*
 * Shows a text label with optional icons over a world transform, fading, scaling and drifting it
 * along curves over animTime, then raising OnAnimationFinished and deactivating itself.
 * EnableLabel finds the cameras, resets timing and random offsets, places the label, activates it
 * and runs one Update so the first frame shows at once. Unless autoDisable is set, progress is
 * held at the halfway point, so the label stays up until ForceFinish pushes time to the end. While
 * InGroup is true, Update leaves position to the parent and only animates colour and scale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FloatingLabel : MonoBehaviour
{
    public event Action<FloatingLabel> OnAnimationFinished;

    public Text myLabel;
    public Image[] icons;
    public AnimationCurve alphaCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve offsetCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public AnimationCurve scaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
    public Vector3 targetOffset = new Vector3(0, -0.1f, 0);
    public float animTime = 1f;
    public bool autoDisable = false;
    public float maxOnScreenDisplacement = 0.2f;
    public float horizontalVerticalOffset = .1f;
    public float randomVerticalOffset = .05f;
    public bool InGroup { get; set; }

    private RectTransform myRectTransform;
    private Transform target;
    private float currentTime;
    /// <summary>
    /// Sign applied to the vertical drift; EnableLabel always sets it to 1, so the label drifts
    /// upward in viewport space.
    /// </summary>
    private float direction;
    private Camera camera3D;
    private Camera hudCamera;
    /// <summary>
    /// Random extra vertical drift, drawn per show in [0, randomVerticalOffset]; auxFloat2 is the
    /// horizontal drift in [-horizontalVerticalOffset, horizontalVerticalOffset].
    /// </summary>
    private float auxFloat;
    private float auxFloat2;
    /// <summary>
    /// True only during the Update run inside ForceFinish, so the halfway clamp does not undo the
    /// forced end time.
    /// </summary>
    private bool forceFinishing;

    // Outline effect locic ***
    public Shadow shadow;
    public Outline outline;
    // *************************

    void Awake()
    {
        // Starting inactive keeps the label hidden until EnableLabel activates it.
        myRectTransform = GetComponent<RectTransform>();

        // Disable myself as a starting point
        gameObject.SetActive(false);
    }

    void Update()
    {
        float i;
        Vector3 aux;

        float math, mathX;

        if (target != null)
        {
            i = currentTime / animTime;

            // With animTime 1, currentTime is reset to 0.5 every frame once it gets there, so it
            // never reaches 1 and the label never finishes by itself.
            if (!autoDisable && !forceFinishing)
            {
                // Try to stay in target screen position, looping and slightly over it
                if (i >= 0.5f)
                {
                    currentTime = animTime / 2f;
                    i = 0.5f;
                }
            }

            if (!InGroup)
            {
                aux = camera3D.WorldToViewportPoint(target.position + targetOffset);
                // Example: displacement 0.2, auxFloat 0.03, direction 1 and curve value 0.5 move
                // the label 0.115 viewport units up.
                math = (maxOnScreenDisplacement + auxFloat) * direction * offsetCurve.Evaluate(i);
                mathX = (auxFloat2) * offsetCurve.Evaluate(i);
                aux.y += math;
                aux.x += mathX;
                myRectTransform.position = ViewportToScreenPoint(aux);
            }

            // Colors and scaling
            myLabel.color = new Color(myLabel.color.r, myLabel.color.g, myLabel.color.b, alphaCurve.Evaluate(i));

            if (shadow != null)
            {
                Color c = shadow.effectColor;
                c.a = myLabel.color.a;
                shadow.effectColor = c;
            }

            if (outline != null)
            {
                Color c = outline.effectColor;
                c.a = myLabel.color.a;
                outline.effectColor = c;
            }

            for (int z = 0; z < icons.Length; z++)
            {
                Color cI = icons[z].color;
                cI.a = alphaCurve.Evaluate(i);
                icons[z].color = cI;
            }

            myRectTransform.localScale = Vector3.one * scaleCurve.Evaluate(i);
            // Time advances after the values are applied, so the first Update from EnableLabel
            // shows the state at progress 0.
            currentTime += Time.deltaTime;

            // Disable this label once the animation is over
            if (currentTime >= animTime)
            {
                // The event fires before deactivation, so a listener can still reparent the label.
                if (OnAnimationFinished != null) OnAnimationFinished(this);
                gameObject.SetActive(false);
            }
        }
        else
        {
            // Without a target there is nothing to follow, finish right away
            if (OnAnimationFinished != null) OnAnimationFinished(this);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enable this label, position it over the specified target and start the animation.
    /// </summary>
    public void EnableLabel(string _text, Color _color, Transform _target, float _animTime = 1f, params Sprite[] _sprites)
    {
        // Only this overload sets the colour; the other keeps the label's current colour.
        this.myLabel.color = _color;
        EnableLabel(_text, _target, _animTime, _sprites);
    }

    public void EnableLabel(string _text, Transform _target, float _animTime = 1f, params Sprite[] _sprites)
    {
        CheckAndRefreshCameras();

        // verify if we have a camera
        if (camera3D == null)
        {
            // With no 3D camera the label is hidden without raising OnAnimationFinished.
            target = null;
            gameObject.SetActive(false);
            return;
        }

        // Reset values for the tweening
        myLabel.text = _text;
        myLabel.ArabicFix();
        target = _target;
        animTime = _animTime;
        direction = 1f;

        // Remove from the target group
        InGroup = false;

        Vector3 aux = camera3D.WorldToViewportPoint(_target.position + targetOffset);
        myRectTransform.position = ViewportToScreenPoint(aux);
        currentTime = 0f;

        // Enable the label and start animating it
        gameObject.SetActive(true);

        // Set icon sprites
        for (int i = 0; i < icons.Length; i++)
        {
            // Icons with no matching sprite are hidden; a null sprite array hides all icons.
            if (_sprites != null && i < _sprites.Length)
            {
                icons[i].sprite = _sprites[i];
                icons[i].gameObject.SetActive(true);
            }
            else
                icons[i].gameObject.SetActive(false);
        }

        // Add some random offset for the vertical displacement
        auxFloat = UnityEngine.Random.Range(0f, randomVerticalOffset);
        auxFloat2 = UnityEngine.Random.Range(-horizontalVerticalOffset, horizontalVerticalOffset);

        // Do one update to start animations without delay
        Update();
    }

    public void SetCameras(Camera _3DCamera, Camera _HUDCamera)
    {
        this.camera3D = _3DCamera;
        this.hudCamera = _HUDCamera;
    }

    private Vector3 ViewportToScreenPoint(Vector3 _viewport)
    {
        Vector3 result = default;
        if (hudCamera != null)
        {
            // With a HUD camera the point becomes a world position, with z set to the camera's z
            // plus twice its near clip distance; without one it becomes pixel coordinates.
            result = hudCamera.ViewportToWorldPoint(_viewport);
            Vector3 v = hudCamera.transform.position;
            result.z = v.z + hudCamera.nearClipPlane * 2f;
        }
        else
            result = new Vector3(_viewport.x * Screen.width, _viewport.y * Screen.height, 0);
        return result;
    }

    public void ForceFinish()
    {
        // Just force the animation finish and update
        currentTime = animTime;
        // The flag is cleared right after, so later frames clamp normally again.
        forceFinishing = true;
        Update();
        forceFinishing = false;
    }

    private void CheckAndRefreshCameras()
    {
        Canvas c = null;

        // Cameras already set through SetCameras are kept; the city HUD is tried first, and a HUD
        // is used only if its root object is active.
        if (hudCamera == null)
        {
            if (CityHud.Instance != null && CityHud.Instance.transform.root.gameObject.activeSelf)
            {
                c = CityHud.Instance.GetComponent<Canvas>();
                if (c != null)
                {
                    hudCamera = c.worldCamera;
                }
            }
            else if (MapHud.Instance != null && MapHud.Instance.transform.root.gameObject.activeSelf)
            {
                c = MapHud.Instance.GetComponent<Canvas>();
                if (c != null)
                {
                    hudCamera = c.worldCamera;
                }
            }
        }

        if (camera3D == null)
        {
            // If the render-texture camera is missing, the main camera is used.
            camera3D = ScreenResolutionChanger.RtCamera;
            if (camera3D == null)
            {
                camera3D = Camera.main;
            }
        }
    }
}
