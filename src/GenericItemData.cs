using System;

[Serializable]
public partial class GenericItemData
{
    public string id;
    public string objPath;
}
