/*
 * Holds one Blackboard that outlives scene loads, reached through the static Instance accessor,
 * which loads and copies a prefab from Resources the first time it is read. Awake, OnDestroy and
 * Initialize also set or clear the same static reference, so whichever object last woke or
 * initialized becomes Instance. Also checks a consumable type against a set of allowed types.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

public partial class Blackboard : MonoBehaviour
{
    private static Blackboard instance;

    // Render texture format of thumbnails that keep their alpha.
    public static RenderTextureFormat androidAlphaRTFormat = RenderTextureFormat.ARGB32;

    // Where each scene's camera stood when it was last left.
    public Vector3 cityCamPos;
    public Vector3 mapCamPos;
    public Vector3 clanWarsMapCamPos;

    public static Blackboard Instance
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            Blackboard blackboard;

            {
                if (instance == null)
                {
                    string path = "Blackboard";

                    blackboard = Resources.Load<Blackboard>(path);

                    // With no prefab found, the getter returns null and tries loading again on the
                    // next read.
                    if (blackboard == null)
                        return null;

                    // Instantiate runs Awake on the copy, which already sets instance; the setter
                    // then assigns the same object.
                    Instance = Instantiate(blackboard);
                    // Drops the "(Clone)" suffix Unity appends to instantiated objects.
                    Instance.name = blackboard.name;
                    DontDestroyOnLoad(Instance.gameObject);
                }
            }

            return instance;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private set
        {
            instance = value;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        instance = this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDestroy()
    {
        instance = null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize()
    {
        Instance = this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool HasConumableTypeInFlagedEnum(ConsumableType _consumableType, ConsumableType _validConsumableTypes)
    {
        // True when the two values share any set bit, so a type of 0 always yields false.
        if ((_validConsumableTypes & _consumableType) == 0)
            return false;

        return true;
    }
}
