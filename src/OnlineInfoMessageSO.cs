/*
 * An info message asset with no payload: GenerateJson returns an empty string.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "onlineMessage.asset", menuName = "OnlineMessages", order = 1)]
public class OnlineInfoMessageSO : OnlineMessagesSO
{
    void Start() { }

    void Update() { }
    public override string GenerateJson()
    {
        return String.Empty;
    }
}
