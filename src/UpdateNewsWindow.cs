/*
 * A news window that keeps its last awakened instance in a static field. The window opens
 * automatically once for each id, and the shown id is stored in the save game. On open, the
 * content slides in and the image sprite is loaded on demand. On close, that sprite is released.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class UpdateNewsWindow : GFFWindow
{
    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    public static void OpenAutomaticallyIfNeeded()
    {
        if (instance == null) return;
        
        if(GameFSM.userSaveGame.currentUpdateNewsWindowId == instance.id){
            return;
        }
        
        // This id is skipped while the flag is false. Because the id is not recorded here, the
        // window can still open on a later call once the flag is set.
        if(instance.id == "280News"
            && !GameFSM.gameData.isXenaAvailable)
        {
            return;
        }
        
        GameFSM.userSaveGame.currentUpdateNewsWindowId = instance.id;
        instance.Open();
    }

    public override void Open()
    {
        base.Open();   

        // From() plays the move from 1000 units below to the current position.
        content.DOLocalMove (Vector3.down * 1000, 0.8f).From();//move in

        if (m_newsImage.sprite == null)
        {
            if (!string.IsNullOrEmpty(m_newsImagePath))
            {
                m_newsImage.sprite = Resources.Load<Sprite>(m_newsImagePath);

                // We have to disable the image otherwise a first frame show a default image
                if (m_newsImage.sprite != null)
                {
                    m_newsImage.enabled = true; 
                }
            }    
        }

        // Close removes this handler, so each Open needs a matching Close or the handler fires
        // more than once.
        moreInfo.OnClickEvent += MoreInfo_OnClickEvent;
    }

    public override void Close(bool _withAnimation)
    {
        base.Close(_withAnimation);

        // Only a sprite loaded from the path is released. A sprite set without a path stays
        // assigned.
        if (m_newsImage.sprite != null && !string.IsNullOrEmpty(m_newsImagePath))
        {
            m_newsImage.sprite = null;
            Resources.UnloadUnusedAssets();
        }

        moreInfo.OnClickEvent -= MoreInfo_OnClickEvent;
    }
    
    private void MoreInfo_OnClickEvent(GameObject _source)
    {
        Application.OpenURL(moreInfoUrl);
    }
}
