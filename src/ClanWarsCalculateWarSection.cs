/*
 * Hands initialization on to the score field's own Initialize method.
 */
using UnityEngine;

public partial class ClanWarsCalculateWarSection : MonoBehaviour
{
    public void Initialize()
    {
        score.Initialize();
    }
}
