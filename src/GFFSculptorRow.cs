/*
 * Holds the UI references for one sculptor window row and the statue entries cloned into it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GFFSculptorRow : MonoBehaviour {
    public Text rowTitleAndDesc;
    public Text rowCapacity;
    public Image arrow;
    public GFFSculptorStatueInfo statueTemplate;
    public List<GFFSculptorStatueInfo> instancedStatuesInfo = new List<GFFSculptorStatueInfo>();
}
