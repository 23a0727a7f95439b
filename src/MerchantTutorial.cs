/*
 * Guides the player through the merchant building until a first chest is bought, using whichever
 * wood token the player holds. Init picks the token type and starts the tutorial, and UpdateStages
 * then runs one step for each stage. The event handlers unsubscribe themselves first and then move
 * the tutorial on, through Resume, EndArrowAndResume or GoToStage(4). The close buttons of the
 * merchant window and the preview window are turned off in stages 3 and 5. Stage 6 turns them back
 * on, so the player cannot leave the flow partway through.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public partial class MerchantTutorial : CityTutorial {
    public int numberOfTokensToAdd;
    private ResourceTypes tokenAvailable;

    public override void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t) {
        base.Init(_savedData, _t);
        // A consumed tutorial does no setup at all, so the merchant keeps its current state.
        if (this.consumed)
            return;
        this.merchant = Object.FindObjectOfType<Merchant>();
        if (this.merchant == null)
            return;
        // This runs before the token check, so it happens even when the tutorial does not start.
        this.merchant.ToggleObjectsToEnableWhenLocked(true);
        int multiplayerTokens = GFFResourcesManager.Instance.GetResource(ResourceTypes.TOKEN_MULTIPLAYER_WOOD, true);
        int challengeTokens = GFFResourcesManager.Instance.GetResource(ResourceTypes.TOKEN_CHALLENGE_WOOD, true);
        // With no token of either kind, the merchant's collider is turned off so it cannot be
        // selected, and the tutorial never starts.
        if (challengeTokens <= 0 && multiplayerTokens <= 0) {
            this.merchant.GetComponent<Collider>().enabled = false;
            return;
        }
        // Challenge wood wins when both are held, for example 2 challenge and 4 multiplayer picks
        // challenge; 0 challenge and 3 multiplayer picks multiplayer.
        if (challengeTokens > 0)
            this.tokenAvailable = ResourceTypes.TOKEN_CHALLENGE_WOOD;
        else
            this.tokenAvailable = ResourceTypes.TOKEN_MULTIPLAYER_WOOD;
        this.StartTutorial(false);
    }

    protected override void UpdateStages() {
        switch (this.CurrentStage) {
            case 0:
                // The same delay drives the camera move and RemoveTordo, which waits delay plus
                // 0.15 seconds, so its effect plays 1.15 seconds in.
                float delay = 1f;
                CameraBehaviour.Instance.GoTo(this.merchant.gameObject.transform.position, 0.2f, true, delay);
                GameFSM.Instance.StartCoroutine(this.RemoveTordo(delay));
                // Resume is called at once, so the dialog of stage 1 shows while the camera is
                // still moving.
                this.Resume();
                break;
            case 1:
                this.ShowDialog(0, true);
                break;
            case 2:
                GameFSM.tutorialHelper.ShowArrow3D(this.merchant.gameObject, this, 2f, true, false);
                this.merchant.onSelectBuilding += new Building.OnSelectBuilding(this.OnSelectedBuildingHandler);
                break;
            case 3:
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.buildingSelectedButtons.specialButton, null, 0.0f);
                // The merchant window stays unclosable until stage 6.
                CityHud.Instance.merchantWindow.closeButton.interactable = false;
                CityHud.Instance.buildingSelectedButtons.specialButton.OnClickEvent += new RebornButton.SourceDelegate(this.OnClickSpecialButton);
                break;
            case 4:
                // Column 0 holds challenge-wood chests and column 1 holds multiplayer-wood chests.
                // Both branches pass numberOfTokensToAdd and the quantity of the first cost entry
                // of that column's first chest to AddNeededResources, then point at that chest.
                if (this.tokenAvailable == ResourceTypes.TOKEN_CHALLENGE_WOOD) {
                    this.AddNeededResources(new GFFResourcesCollection(ResourceTypes.TOKEN_CHALLENGE_WOOD, this.numberOfTokensToAdd));
                    GFFResourcesCollection[] chestCost = CityHud.Instance.merchantWindow.chestColumns[0].chestButtons[0].chestRewardGenerator.GetChestCost();
                    this.AddNeededResources(new GFFResourcesCollection(ResourceTypes.TOKEN_CHALLENGE_WOOD, chestCost[0].quantity));
                    GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.merchantWindow.chestColumns[0].chestButtons[0].chestButton, this, 0.0f);
                    break;
                } else {
                    this.AddNeededResources(new GFFResourcesCollection(ResourceTypes.TOKEN_MULTIPLAYER_WOOD, this.numberOfTokensToAdd));
                    GFFResourcesCollection[] chestCost = CityHud.Instance.merchantWindow.chestColumns[1].chestButtons[0].chestRewardGenerator.GetChestCost();
                    this.AddNeededResources(new GFFResourcesCollection(ResourceTypes.TOKEN_MULTIPLAYER_WOOD, chestCost[0].quantity));
                    GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.merchantWindow.chestColumns[1].chestButtons[0].chestButton, this, 0.0f);
                    break;
                }
            case 5:
                CityHud.Instance.merchantPreviewWindow.closeButton.interactable = false;
                GameFSM.tutorialHelper.ShowArrowUI(CityHud.Instance.merchantPreviewWindow.buyButton.buyButton, this, 75f);
                break;
            case 6:
                CityHud.Instance.merchantWindow.closeButton.interactable = true;
                CityHud.Instance.merchantPreviewWindow.closeButton.interactable = true;
                // Stage 6 only waits here, and the tutorial moves on when the rewards window
                // closes.
                CityHud.Instance.merchantRewardsWindow.OnClose += new GFFWindow.OnCloseHandler(this.MerchantRewardsWindowOnOnClose);
                break;
            case 7:
                this.EndTutorialModule(false, true);
                break;
        }
    }

    private void MerchantRewardsWindowOnOnClose() {
        // Unsubscribing first means that closing the rewards window again does not call Resume a
        // second time.
        CityHud.Instance.merchantRewardsWindow.OnClose -= new GFFWindow.OnCloseHandler(this.MerchantRewardsWindowOnOnClose);
        this.Resume();
    }

    public void OnSelectedBuildingHandler(Building _source, bool _isSeleceted) {
        // Any selection event advances the tutorial, whatever the value of _isSeleceted.
        merchant.onSelectBuilding -= new Building.OnSelectBuilding(this.OnSelectedBuildingHandler);
        GameFSM.tutorialHelper.EndArrowAndResume(this, true);
    }

    public void OnClickSpecialButton(GameObject _source) {
        CityHud.Instance.buildingSelectedButtons.specialButton.OnClickEvent -= new RebornButton.SourceDelegate(this.OnClickSpecialButton);
        GameFSM.Instance.StartCoroutine(this.WaitToOpenWindow());
    }

    /// <summary>
    /// The jump to stage 4 is put off until the end of the frame in which the special button was
    /// clicked. Stage 4 then reads the merchant window's chest buttons.
    /// </summary>
    public IEnumerator WaitToOpenWindow() {
        yield return new WaitForEndOfFrame();
        this.GoToStage(4);
    }

    /// <summary>
    /// Ends the locked look of the merchant and spawns a copy of removeTordoParticles at the
    /// merchant's position.
    /// </summary>
    private IEnumerator RemoveTordo(float _delay) {
        yield return new WaitForSeconds(_delay + 0.15f);
        this.merchant.ToggleObjectsToEnableWhenLocked(false);
        this.merchant.TordoAnimation();
        GameObject particles = Object.Instantiate<GameObject>(this.removeTordoParticles);
        particles.transform.position = this.merchant.transform.position;
        particles.gameObject.SetActive(true);
        yield break;
    }
}
