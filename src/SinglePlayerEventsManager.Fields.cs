using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventsManager
{
    public List<SerializableSinglePlayerEvent> activeEvents;

    public List<SerializableSinglePlayerEvent> allEvents;

    public SinglePlayerEventConfigurator developmentSinglePlayerEvent;

    public int donwloadedImagesCount;

    public List<SerializableSinglePlayerEvent> finishedEvents;

    public int heroTokensToHardCoinsConversion;

    public List<SerializableSinglePlayerEvent> manuallyRegisteredEvents;

    public List<SerializableSinglePlayerEvent> previewEvents;

    public SinglePlayerEventConfigurator singlePlayerEventConfigurator;

    public float timeCounter;
}
