/*
 * Keeps one persistent instance reachable through Instance, and initializes the attached message
 * component only once Firebase reports its dependencies available.
 */
using Firebase;
using UnityEngine;

public partial class FireBaseGeneralManager : MonoBehaviour
{
    static FireBaseGeneralManager instance;
    public FireBaseMessage fireBaseMessage;
    DependencyStatus dependencyStatus;

    public static FireBaseGeneralManager Instance => instance;
    public FireBaseMessage GetFireBaseMessage => fireBaseMessage;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // The continuation runs after the async check finishes, not necessarily on Unity's main
        // thread; any status other than Available skips Init.
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
        {
            dependencyStatus = task.Result;
            if (dependencyStatus == DependencyStatus.Available)
            {
                fireBaseMessage.Init();
            }
        });
    }
}
