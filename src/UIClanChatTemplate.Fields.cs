using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

partial class UIClanChatTemplate
{
    public ChatSimpleMessage simpleMessage;
}

partial class UIClanChatTemplate
{
    public UIClanWarMessage clanWarMessage;
    public UIClanWarMessage clanWarStarted;
    public UIClanMember joinRequest;
    public UIOrbRequest orbRequest;
}
