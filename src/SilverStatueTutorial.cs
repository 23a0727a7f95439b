/*
 * Runs a city tutorial that leads the player from the gladiator residence to the hiring window and
 * fixes its scroll on m_statueIndex. Init starts it only if hiring is open, an m_statueSO statue
 * is owned and fewer than three gladiators are hired. UpdateStages sets up each stage, and the
 * handlers hooked in stages 1 and 2 unhook themselves and call Resume. The hiring window stays
 * unscrollable from OnWindowOpened until stage 5.
 */
using UnityEngine;
using System.Collections;

public partial class SilverStatueTutorial : CityTutorial
{
    [SerializeField]
    StatueSO m_statueSO;
    [SerializeField]
    int m_statueIndex;
    
    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        base.Init(_savedData, _t);

        if (!consumed)
        {
            // Hiring counts as unlocked only when CanHireFighter returns null or an empty string.
            bool isHiringUnlocked = string.IsNullOrEmpty(CityManager.Instance.CanHireFighter());
            int hiredGladCount = CityManager.Instance.GetAllGladiators().Count;

            // With one owned statue and two hired gladiators the tutorial starts; with three hired
            // it does not.
            if (isHiringUnlocked && GameFSM.gameData.GetOwnedStatues(m_statueSO) > 0 && hiredGladCount < 3)
            {
                m_building = CityManager.Instance.FindBuilding("GladiatorResidence");

                // Stages 1 and 4 use m_building, so without a residence the tutorial is never
                // started.
                if (m_building != null)
                    StartTutorial(false);
            }
        }
    }

    protected override void UpdateStages()
    {
        if (consumed)
            return;

        switch (CurrentStage)
        {
            case 0:
                ShowDialog(-1, true);
                break;
            case 1:
                float cameraSize = 1.0f;
                CameraBehaviour.Instance.GoTo(m_building.gameObject.transform.position, 0.2f, true, cameraSize);
                GameFSM.tutorialHelper.ShowArrow3D(m_building.gameObject);

                m_building.onSelectBuilding += new Building.OnSelectBuilding(OnBuildingSelected);

                CityManager.Instance.UnselectBuilding();
                CityHud.Instance.buildingSelectedButtons.Close();
                break;
            case 2:
                CityHud.Instance.gladiatorHiringWindow.OnInitialize += OnWindowOpened;

                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.hireGladiatorButton, this, 40);
                break;
            case 3:
                break;
            case 4:
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.gladiatorHiringWindow.openButton, this, 40);
                break;
            case 5:
                CityHud.Instance.gladiatorHiringWindow.scroll.enabled = true;// activate scrolling
                EndTutorialModule();
                break;
        }
    }

    void OnBuildingSelected(Building building, bool isSelected)
    {
        if (isSelected)
        {
            // The arrow only ends here: the delayed handler resumes, once a level-up window is closed.
            GameFSM.tutorialHelper.EndArrowAndResume(this, false);

            // Removing a freshly built delegate works because removal matches by target and
            // method.
            m_building.onSelectBuilding -= new Building.OnSelectBuilding(OnBuildingSelected);
            GameFSM.Instance.StartCoroutine(DelayedSelectedBuildingHandler());
        }
    }

    IEnumerator DelayedSelectedBuildingHandler()
    {
        // Waiting until the end of the frame lets a level-up window opened by the same selection
        // show as open before it is checked.
        yield return new WaitForEndOfFrame();
        // Handle level up window open
        // If glad level up window is opened => hook up its close event and return
        if (CityHud.Instance.levelUpWindow.IsOpened && !CityHud.Instance.levelUpWindow.IsClosing)
        {
            // Resume is put off until OnClose fires; a window already closing is treated as closed
            // and resumes at once.
            CityHud.Instance.levelUpWindow.OnClose += DelayedSelectedBuildingHandler_HandleLevelUpOnClosed;
        }
        else
        {
            Resume();
        }
    }

    void DelayedSelectedBuildingHandler_HandleLevelUpOnClosed()
    {
        // Unhook the close window event & resume the tutorial
        CityHud.Instance.levelUpWindow.OnClose -= DelayedSelectedBuildingHandler_HandleLevelUpOnClosed;
        Resume();
    }

    void OnWindowOpened()
    {
        GladiatorsHiringWindow Hiring = CityHud.Instance.gladiatorHiringWindow;

        Hiring.OnInitialize -= OnWindowOpened;

        UIScrollRectSnap snap = Hiring.scroll.GetComponentInChildren<UIScrollRectSnap>();

        // Without a snap component the scroll is not moved, but the window is still told the index
        // below.
        if (snap != null)
            snap.SnapToIndex(m_statueIndex);

        // Scrolling stays locked on m_statueIndex until stage 5 turns it back on.
        CityHud.Instance.gladiatorHiringWindow.scroll.enabled = false; // so that user can't scroll
        CityHud.Instance.gladiatorHiringWindow.OnScrollChangeIndex(m_statueIndex);

        Resume();
    }
}
