using System.Collections.Generic;

public abstract partial class ItemManager<T, E, F, G>
{
    public List<CSVDictionary> csvs;

    protected Dictionary<string, G> itemDefinitions;

    public abstract void LoadCSVs();
}
