using System;

public partial class Tutorial
{
    public delegate void TutorialCompleteDelegate(Type _stage);
}
