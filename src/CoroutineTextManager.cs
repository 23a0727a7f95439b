/*
 * Holds a component that survives scene loads and takes the static slot the first time its
 * Instance is read.
 */
using UnityEngine;

public partial class CoroutineTextManager : MonoBehaviour
{
    private static CoroutineTextManager instance;

    public CoroutineTextManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = this;
            }

            return instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
