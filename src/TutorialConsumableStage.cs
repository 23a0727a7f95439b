using System;
using System.Collections.Generic;
using UnityEngine;

public abstract partial class TutorialConsumableStage : ScriptableObject
{
    // Attributes
    [HideInInspector] public bool consumed;
    [HideInInspector] public bool hasAddedResources;
    [Serializable]
    public partial class DialogBundle
    {
        public string key;
        public Sprite sprite;
        public bool isOnlyText;
    }

    public DialogBundle[] dialogs;
    [NonSerialized]
    public int dialogIndex;
    int currentStage;

    public int CurrentStage
    {
        get => currentStage;
        protected set => currentStage = value;
    }

    protected virtual void UpdateStages() { }

    // Virtual methods
    /// <summary>
    /// Metodo chamado a cada vez que o jogo carregar
    /// </summary>
    public virtual void Init(Tutorial.TutorialSaveInfo _savedData, Tutorial _t)
    {
        consumed = _savedData.consumed;
        hasAddedResources = _savedData.hasAddedResources;
        myManager = _t;
    }

    public virtual void StartTutorial(bool _skipQueue = false)
    {
        if (!consumed) myManager.TryStartModule(this, _skipQueue);
    }
    /// <summary>
    /// Metodo chamado no inicio do tutorial
    /// </summary>
    public virtual void TutorialBegin()
    {
        EventTracker.Instance.TutorialStartEvent(GetType().ToString());
        CurrentStage = 0;
        UpdateStages();
        SaveGameManager.Instance.ToggleSaving(false);
        AchievementsManager.Instance.ToggleAchievementsSystem(false);
    }
    /// <summary>
    /// Metodo chamado para continuar o tutorial
    /// </summary>
    public virtual void Resume()
    {
        CurrentStage += 1;
        UpdateStages();
    }

    protected void Skip()
    {
        consumed = true;
    }
    /// <summary>
    /// Exibe Janela de textos
    /// </summary>
    /// <param name="_forceIndex">Define qual parte do dialogo exibir</param>
    /// <param name="_updateIndex">Define se o dialogo atual pode ser substituido</param>
    public void ShowDialog(int _forceIndex = -1, bool _updateIndex = true)
    {
        if (_forceIndex == -1)
        {
            _forceIndex = dialogIndex;
        }
        if (_forceIndex < 0 || _forceIndex >= dialogs.Length)
        {
            _forceIndex = dialogs.Length - 1;
        }
        if (dialogs[_forceIndex].tutorialWindow != null)
            GameFSM.tutorialHelper.ShowTutorialWindow(dialogs[_forceIndex].tutorialWindow, dialogs[_forceIndex].sprite, this);
        else if (dialogs[_forceIndex].isOnlyText)
        {
            GameFSM.tutorialHelper.ShowTutorialText(dialogs[_forceIndex].key);
        }
        else
            GameFSM.tutorialHelper.ShowTutorialDialog(dialogs[_forceIndex].key,
                 dialogs[_forceIndex].sprite, this, TutorialPanel.PanelTypes.CHARACTER_GENERAL);

        // Incrementa o indice
        if (_updateIndex)
        {
            dialogIndex = _forceIndex;
            ++dialogIndex;
        }
    }
    /// <summary>
    /// Envia um evento de step do tutorial
    /// </summary>
    protected void RaiseEvent(uint _index)
    {
        EventTracker.Instance.TutorialStepEvent(GetType().ToString(), (int)_index, false);
    }
    protected void GoToStage(int _stage)
    {
        currentStage = _stage;
        UpdateStages();
    }

    public virtual void Update()
    {

    }

    protected void AddNeededResources(params GFFResourcesCollection[] _resources)
    {
        int i = 0;
        for (; i < _resources.Length; ++i)
        {
            if (GFFResourcesManager.Instance.HasEnoughResource(_resources[i].type, _resources[i].quantity))
                continue;
            var _type = _resources[i].type;
            int _diff = GFFResourcesManager.Instance.GetResourceDiff(_resources[i].type, _resources[i].quantity);
            GFFResourcesManager.Instance.TryAdd(_type, -_diff);
        }
    }

    protected void AddResourcesOnce(params GFFResourcesCollection[] _resources)
    {

        if (!hasAddedResources)
        {
            foreach (var r in _resources)
                GameFSM.Instance.prefabs.resourcesManager.TryAdd(r.type, r.quantity);
            hasAddedResources = true;
        }
    }

    // Metodos extensiveis
    public virtual void EndTutorialModule(bool _holdQueue = false, bool _shouldSave = true, params Type[] _finishAditionalModules)
    {
        consumed = true;

#if !TUTORIAL_EVENTS
        EventTracker.Instance.TutorialEndEvent(GetType().ToString(), currentStage);
#endif

        // Encerra o tutorial
        myManager.EndModule(this, _holdQueue, _shouldSave, _finishAditionalModules);
    }
}
