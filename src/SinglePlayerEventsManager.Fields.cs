/*
 * Holds the state of SinglePlayerEventsManager. Events are kept in separate lists for all, active,
 * finished, preview and manually registered events. Each list is created empty, so code can add to
 * it without a null check. The class also holds two configurator references, an image counter, a
 * conversion value and a float timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SinglePlayerEventsManager
{
    public List<SerializableSinglePlayerEvent> activeEvents = new List<SerializableSinglePlayerEvent>();

    public List<SerializableSinglePlayerEvent> allEvents = new List<SerializableSinglePlayerEvent>();

    public SinglePlayerEventConfigurator developmentSinglePlayerEvent;

    public int donwloadedImagesCount;

    public List<SerializableSinglePlayerEvent> finishedEvents = new List<SerializableSinglePlayerEvent>();

    public int heroTokensToHardCoinsConversion;

    public List<SerializableSinglePlayerEvent> manuallyRegisteredEvents = new List<SerializableSinglePlayerEvent>();

    public List<SerializableSinglePlayerEvent> previewEvents = new List<SerializableSinglePlayerEvent>();

    public SinglePlayerEventConfigurator singlePlayerEventConfigurator;

    public float timeCounter;
}
