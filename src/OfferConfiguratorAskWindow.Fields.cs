using UnityEngine;

public partial class OfferConfiguratorAskWindow
{
    public delegate void ClickYes(bool _yes);
}
