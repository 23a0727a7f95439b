using UnityEngine;

public partial class WriteTextWindow
{
    public delegate string TextValidator(string _text);
}
