/*
 * Fields of the savings button: its button and labels, the stored quantity, and three DOTween
 * tweeners with the label's original colour and position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class HardCoinsSavingsButton
{
    public RebornButton button;

    public int currentQuantity;

    public DG.Tweening.Tweener labelAlphaTweener;

    public Text labelInfo;

    public DG.Tweening.Tweener labelMoveTweener;

    public Color originalLabelColor;

    public Vector3 originalLabelPosition;

    public Text quantity;

    public DG.Tweening.Tweener tweener;
}
