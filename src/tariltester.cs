using UnityEngine;
using UnityEngine.AI;

public class tariltester : MonoBehaviour
{
 
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Fires once per press, since GetMouseButtonDown is true only on the first frame.
            GetComponent<Animator>().SetTrigger("attack");
        }

    }
}
