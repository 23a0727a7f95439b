/*
 * Unity asset holding a list of named stage templates, each pairing a difficulty label with a
 * chained-match stage.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

public class EventCreatorTemplateHelper : ScriptableObject
{
    public StageTemplate[] stageTemplates;

    [System.Serializable]
    public class StageTemplate
    {
        public string name;
        public string difficulty;
        public SerializableChainedMatch.Stage stage;
    }
}
