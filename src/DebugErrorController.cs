/*
 * Shows an error badge for logged errors and exceptions. A log callback counts each qualifying
 * message, shows the canvas and restarts the animation coroutine. The coroutine scales the image
 * from 2 down to 1, waits until timeVisible seconds have passed in total, then hides the canvas
 * and resets the count.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class DebugErrorController : MonoBehaviour
{
    /// <summary>Badge shown for a while when an error is logged, with the count of errors.</summary>
    public Canvas canvas;
    public Text counter;
    public Image image;
    public float timeVisible = 2f;

    private int numberOfErrors;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        Object.DontDestroyOnLoad(base.gameObject);
        Application.logMessageReceived += new Application.LogCallback(OnCapturedLog);
        canvas.enabled = false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnCapturedLog(string _condition, string _stacktrace, LogType _type)
    {
        if (DeveloperMenu.VideoMode)
            return;
        // Messages containing "[ERROR]" are skipped, as are plain logs and warnings, and nothing
        // counts in video mode.
        bool counts = !_condition.Contains("[ERROR]");
        if (_type == LogType.Log || _type == LogType.Warning)
            counts = false;
        if (!counts)
            return;
        ++this.numberOfErrors;
        this.counter.text = this.numberOfErrors.ToString();
        this.canvas.enabled = true;
        // Stopping the running animation before starting it again restarts both the pop and the
        // visibility timer for each new error.
        this.StopAllCoroutines();
        this.StartCoroutine(this.DoAnim());
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private IEnumerator DoAnim()
    {
        image.transform.localScale = Vector3.one * 2f;
        float elapsed = 0f;
        // At 3 units per second the scale shrinks from 2 to 1 in about a third of a second, and
        // that time counts toward timeVisible.
        while (image.transform.localScale.x - 1f > 0.01f)
        {
            image.transform.localScale = Vector3.MoveTowards(image.transform.localScale, Vector3.one, Time.deltaTime * 3f);
            yield return new WaitForEndOfFrame();
            elapsed += Time.deltaTime;
        }
        while (elapsed < timeVisible)
        {
            yield return new WaitForEndOfFrame();
            elapsed += Time.deltaTime;
        }
        canvas.enabled = false;
        numberOfErrors = 0;
    }
}
