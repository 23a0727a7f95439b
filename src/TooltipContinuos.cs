using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class Tooltipcontinuos : MonoBehaviour
{
    // Start is called before the first frame update
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Start()
    {
        // Initializes the tooltip with the canvas before its first use.
        tooltip.Initialize(canvas);
    }

    // Update is called once per frame
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {

    }    
}
