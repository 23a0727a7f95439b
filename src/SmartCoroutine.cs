using System.Collections;
using System.Collections.Generic;

public partial class SmartCoroutine
{
    /// <summary>
    /// _isKilled is true when the routine ended through Kill, and false when its main routine and
    /// children ran out.
    /// </summary>
    public delegate void OnEnded(bool _isKilled);

    /// <summary>
    /// Event called when the main coroutine ends or gets killed.
    /// </summary>
    public event OnEnded onEnded;
    /// <summary>
    /// Is the main coroutine still running?
    /// </summary>
    public bool isRunning
    {
        get;
        private set;
    }
    /// <summary>
    /// The main coroutine.
    /// </summary>
    public IEnumerator mainCoroutine
    {
        get;
        private set;
    }
    /// <summary>
    /// List of all children coroutines.
    /// </summary>
    public List<SmartCoroutine> subCoroutinesList
    {
        get;
        private set;
    }
    /// <summary>
    /// Is the Coroutine put on pause?
    /// </summary>
    public bool paused;
    /// <summary>
    /// Set by Kill and never cleared, so onEnded reports true from then on.
    /// </summary>
    private bool isKilled;

    /// <summary>
    /// Wraps _coroutine; starts it at once unless _start is false.
    /// </summary>
    public SmartCoroutine(IEnumerator _coroutine, bool _start = true)
    {
        mainCoroutine = _coroutine;
        if (_start)
        {
            Start();
        }
    }

    /// <summary>
    /// Starts the coroutine on the CoroutineManager.
    /// </summary>
    public virtual void Start()
    {
        isRunning = true;
        // isRunning must be true before DoWork first checks it, or the routine would end at once.
        CoroutineManager.Instance.StartCoroutine(DoWork());
    }
    /// <summary>
    /// Starts the coroutine on the CoroutineManager and waits until it has ended.
    /// </summary>
    public virtual IEnumerator StartAsCoroutine()
    {
        isRunning = true;
        yield return CoroutineManager.Instance.StartCoroutine(DoWork());
    }
    /// <summary>
    /// Kill the coroutine.
    /// </summary>
    public virtual void Kill()
    {
        // Stopping is not immediate: DoWork sees isRunning on its next step and then raises
        // onEnded(true). The running check comes before the pause check, so a paused routine also
        // ends.
        isKilled = true;
        isRunning = false;
        paused = false;
    }
    /// <summary>
    /// Gets an empty IEnumerator. Use it if you want to create a SmartCoroutine which manager uses subcoroutines only.
    /// </summary>
    /// <returns>Default IEnumerator</returns>
    public static IEnumerator GetDefaultCoroutine()
    {
        // MoveNext is false at once, so DoWork goes straight to the children.
        yield break;
    }
    /// <summary>
    /// This creates a SmartCoroutine that will automatically add it as a subcoroutine.
    /// </summary>
    /// <param name="_coroutine">The coroutine to wrap with SmartCoroutine.</param>
    /// <returns>The created SmartCoroutine with _coroutine and added as subcoroutine.</returns>
    public virtual SmartCoroutine CreateAndAddSubCoroutine(IEnumerator _coroutine)
    {
        SmartCoroutine coroutine = new SmartCoroutine(_coroutine, false);
        AddSubCoroutine(coroutine);
        return coroutine;
    }
    /// <summary>
    /// Immidietly add a subcoroutine hierarchically to the current coroutine.
    /// </summary>
    /// <param name="_coroutine">The SmartCoroutine to add.</param>
    public virtual void AddSubCoroutine(SmartCoroutine _coroutine)
    {
        if (subCoroutinesList == null)
        {
            subCoroutinesList = new List<SmartCoroutine>();
        }
        // There is no duplicate check, so a child added twice is visited twice.
        subCoroutinesList.Add(_coroutine);
    }
    /// <summary>
    /// Remove a subcoroutine hierarchically to the current coroutine.
    /// </summary>
    /// <param name="_coroutine">The SmartCoroutine to remove.</param>
    public virtual void RemoveSubCoroutine(SmartCoroutine _coroutine)
    {
        if (subCoroutinesList != null && subCoroutinesList.Contains(_coroutine))
        {
            subCoroutinesList.Remove(_coroutine);
        }
    }

    private IEnumerator DoWork()
    {
        // Waiting one frame first means nothing runs inside Start, so onEnded handlers added right
        // after Start are in place.
        yield return null;
        while (true)
        {
            // When the coroutine is no longer running, invoke onEnded event and stop.
            if (!isRunning)
            {
                if (onEnded != null)
                {
                    onEnded(isKilled);
                }
                yield break;
            }
            // If the coroutine is paused, prevent it from moving forward.
            if (paused)
            {
                yield return null;
                continue;
            }
            // Advance the main coroutine.
            if (mainCoroutine.MoveNext())
            {
                // Passing the yielded value on lets Unity honor the main routine's own waits, such
                // as nested coroutines or WaitForSeconds.
                yield return mainCoroutine.Current;
                continue;
            }
            // Main coroutine is finished; run subcoroutines, then finish.
            if (subCoroutinesList != null)
            {
                // Children start only after the main routine is exhausted, one at a time in list
                // order. Adding or removing children during this throws, because the list is being
                // enumerated.
                yield return CoroutineManager.Instance.StartCoroutine(RunSubCoroutines());
            }
            // The next loop pass raises onEnded(false) unless Kill ran first.
            isRunning = false;
        }
    }

    private IEnumerator RunSubCoroutines()
    {
        foreach (SmartCoroutine coroutine in subCoroutinesList)
        {
            // Run all the subcoroutines
            if (!coroutine.isRunning)
            {
                // A child that is already running is skipped, not awaited.
                yield return CoroutineManager.Instance.StartCoroutine(coroutine.StartAsCoroutine());
            }
        }
    }
}
