using UnityEngine;

#if GENERA_DEVELOPER_MODE

public class OverWriteSaveGamesPanelMenu : MonoBehaviour
{
}
#endif
