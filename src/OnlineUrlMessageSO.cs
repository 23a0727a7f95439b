/*
 * A URL message asset whose GenerateJson payload is the raw url field rather than JSON.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "onlineUrlMessage.asset", menuName = "OnlineMessages/OnlineUrlMessage", order = 1)]
public class OnlineUrlMessageSO : OnlineMessagesSO
{
    public string url;

    void Start() { }

    void Update() { }
    public override string GenerateJson()
    {
        return url;
    }
}
