#if GS_BUILD
using System.Collections;
using UnityEngine;

public partial class DeveloperMenuAutoConfigForClientBuilds : MonoBehaviour
{

    private void Awake()
    {
        m_developerMenu = FindObjectOfType<DeveloperMenu>();
    }

    void OnEnable()
    {
        GameFSM.SceneInitialized += GameFsmOnSceneInitialized;
    }

    void OnDisable()
    {
        GameFSM.SceneInitialized -= GameFsmOnSceneInitialized;
    }

    private void GameFsmOnSceneInitialized(UserInfo _userinfo)
    {
        if(!m_useBuildCustomDataOptions)
        {
            gameObject.SetActive(false);
            return;
        }

        StartCoroutine(DelayedChanges());
    }

    IEnumerator DelayedChanges()
    {
        yield return new WaitForSeconds(0.5f);
        DeveloperMenu.TutorialEnabled = m_customGameDataOptions.enableTutorials;

        if (!GameFSM.Instance.FirstExecution)
        {
            m_developerMenu.ToCity();
        }
        else
        {
            m_developerMenu.CreateCityTolevel(m_customGameDataOptions.cityLevel);
            GameFSM.userSaveGame.GetUserInfo().SetUserName(m_customGameDataOptions.cityName);
            GFFResourcesCollection[] resourcesToAdd = m_customGameDataOptions.resourcesToAdd;
            for (int i = 0; i < resourcesToAdd.Length; i++)
            {
                var resource = resourcesToAdd[i];
                GFFResourcesManager.Instance.TryAdd(resource.type, resource.quantity, null, false, true);
            }
            MapManager.UnlockPaths(m_customGameDataOptions.pathToUnlock, m_customGameDataOptions.missionToUnlock, m_developerMenu.mapManager, false);
            m_developerMenu.ToCity();
        }
    }
}
#endif
