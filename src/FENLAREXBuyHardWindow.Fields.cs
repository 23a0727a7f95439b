/*
 * Holds a buy window's fields: a task list, a bool callback, created icon pairs and their
 * reference pair, a button, a message key and Text, needed resource collections, paid and
 * skip-callback flags, and one static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GFFBuyHardWindow
{
    public List<Reborn.TaskManaging.Task<TaskTypes>> activeTasks = new List<Reborn.TaskManaging.Task<TaskTypes>>();

    public Action<bool> buyCallback;

    public List<GFFResourceIconPair> createdPairs = new List<GFFResourceIconPair>();

    public GFFBuyHardButton hardButton;

    /// <summary>
    /// Static, so there is one per class and not one per window.
    /// </summary>
    private static GFFBuyHardWindow m_instance;

    public string messageKey;

    public Text messageTxt;

    public List<ResourcesCollection<ResourceTypes>> neededResources = new List<ResourcesCollection<ResourceTypes>>();

    public bool paid;

    public GFFResourceIconPair referenceIconQuantityPair;

    public bool skipCallingCallback;
}
