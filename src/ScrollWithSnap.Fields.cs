using UnityEngine;

public partial class ScrollWithSnap
{
    public delegate void ScrollIndexChange(int _index);
}
