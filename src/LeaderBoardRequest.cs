/*
 * Spawns a new copy of the ranking window each call, as a sibling of this object, at three-quarter
 * scale, then activates it.
 */
using UnityEngine;

using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;

public partial class LeaderBoardRequest : MonoBehaviour {

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void GetLeaderBoards()
    {
        GameObject rankingWindowGO = GameObject.Instantiate(rankingWindow);
        // Passing false keeps the prefab's local position, rotation and scale under the new
        // parent.
        rankingWindowGO.transform.SetParent(this.transform.parent, false);

        
        rankingWindowGO.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);


        rankingWindowGO.SetActive(true);
    }
}
