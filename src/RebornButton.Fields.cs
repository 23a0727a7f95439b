using UnityEngine;

public partial class RebornButton
{
    public delegate void SourceDelegate(GameObject _source);
}
