/*
 * Adds nothing to GFFTooltipButton; it uses the inherited press-to-show behaviour.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class ItemTooltipButton : GFFTooltipButton
{

}
