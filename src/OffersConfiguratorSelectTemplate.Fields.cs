using UnityEngine;

public partial class OffersConfiguratorSelectTemplate
{
    public delegate void ClickedButton(int _index);
}
