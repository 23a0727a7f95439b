/*
 * Keeps tutorial stages in a queue and a list, both starting empty, along with a completion
 * delegate that takes a stage Type and saved consumed and resources-added flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Tutorial
{
    public delegate void TutorialCompleteDelegate(Type _stage);
}

partial class Tutorial
{
    public Queue<TutorialConsumableStage> queue = new Queue<TutorialConsumableStage>();
    public List<TutorialConsumableStage> stages = new List<TutorialConsumableStage>();
}
partial class Tutorial
{
    partial class TutorialSaveInfo
    {
        public bool consumed;
        public bool hasAddedResources;
    }
}
