/*
 * Holds the sub-views a chat entry can show: a simple message, two clan war messages, a join
 * request and an orb request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIClanChatTemplate
{
    public ChatSimpleMessage simpleMessage;
}

public partial class UIClanChatTemplate
{
    public UIClanWarMessage clanWarMessage;
    public UIClanWarMessage clanWarStarted;
    public UIClanMember joinRequest;
    public UIOrbRequest orbRequest;
}
