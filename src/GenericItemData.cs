/*
 * Base saved item record; the path constructor gives each new item a fresh GUID as its id.
 */
using System;

[Serializable]
public partial class GenericItemData
{
    public string id;
    public string objPath;

    public GenericItemData()
    {
    }

    public GenericItemData(string _objPath)
    {
        id = Guid.NewGuid().ToString();
        objPath = _objPath;
    }
}
