/*
 * Lays out one slice of a prize wheel and chooses its look. ConfigureSpinPiece takes the slice's
 * starting rotation and turns the prize weight into a fraction of the circle. It then sizes and
 * rotates the slice fill and its hidden glow to match, turns the icon to the slice's middle, and
 * calls SetColorAndImage and then AdjustSize. AdjustSize reads initRadialPos and finalRadialPos,
 * which ConfigureSpinPiece sets first.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class SpinPiece : MonoBehaviour
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ConfigureSpinPiece(float _zRotation)
    {
        // This is the fraction of the full circle the slice covers; for example, a visualWeight of
        // 5 over a sumRoundWeight of 20 gives 0.25, a quarter turn.
        realPieceWeight = GetRealPieceWeight();
        // initRadialPos and finalRadialPos are read only by AdjustSize; with _zRotation 90 and
        // weight 0.25, init is |360 - 90| = 270 and final is |270 - 90| = 180.
        initRadialPos = Mathf.Abs(360 - _zRotation);
        finalRadialPos = Mathf.Abs(initRadialPos - (realPieceWeight * 360));
        // endAngle minus startAngle is the slice's span in degrees: in the same example start is
        // 90, end is 180 and the span is 90.
        float startAngle = Mathf.Abs(_zRotation);
        float endAngle = Mathf.Abs(startAngle + (realPieceWeight * 360));

        // Fill and rotation together place the slice: a fill of 0.25 draws a quarter arc, and
        // rotating by -_zRotation moves its start to the slice's position.
        pieceImage.fillAmount = realPieceWeight;
        pieceImage.transform.localEulerAngles = new Vector3(0, 0, -_zRotation);
        // Turns the icon holder by half the span, -45 degrees for a 90 degree slice, so the icon
        // sits in the slice's middle.
        prizeTypeImageContent.transform.localEulerAngles = new Vector3(0, 0, -((endAngle - startAngle) / 2));
        // The glow is hidden here but shaped and rotated like the slice, so it lines up when
        // PlayGlowEffect later shows it.
        Glow.gameObject.SetActive(false);
        Glow.GlowImage.fillAmount = realPieceWeight;
        Glow.GlowImage.transform.localEulerAngles = new Vector3(0, 0, -_zRotation);
        // A dead prize passes null, which SetColorAndImage treats as the death slice whatever
        // rewardCollection holds.
        RewardSO rewardSO = null;
        if (!prize.isDead) rewardSO = rewardCollection.rewardType;
        this.SetColorAndImage(rewardSO);
        AdjustSize();
        
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void SetColorAndImage(RewardSO _reward)
    {
        // Set Default Values
        prizeTypeImage.gameObject.SetActive(true);
        // Null gets the death color and sprite and returns before any reward type is checked.
        if (_reward == null) // This is the death Element
        {
            pieceImage.color = deathColor;
            prizeTypeImage.overrideSprite = deadSprite;
            return;
        }
        if (_reward is ResourceReward)
        {
            ResourceTypes type = ((ResourceReward)_reward).resourceType;

            // Keys use one shared sprite per key tier instead of the reward's own sprite; the
            // other named resources take their sprite from the reward and a fixed color per
            // resource.
            switch (type)
            {
                case ResourceTypes.FORGE_TRANSMUTATION_STONE_R1:
                case ResourceTypes.FORGE_TRANSMUTATION_STONE_R2:
                case ResourceTypes.FORGE_TRANSMUTATION_STONE_R3:
                case ResourceTypes.FORGE_TRANSMUTATION_STONE_R4:
                case ResourceTypes.FORGE_TRANSMUTATION_STONE_R5:
                    pieceImage.color = orbsColor;
                    prizeTypeImage.overrideSprite = _reward.GetSprite();
                    break;
                // Case of keys
                case ResourceTypes.HALLOWEEN_REGULAR_KEY:
                case ResourceTypes.CHRISTMAS_REGULAR_KEY:
                case ResourceTypes.VALENTINES_REGULAR_KEY:
                    pieceImage.color = normalKeyColor;
                    prizeTypeImage.overrideSprite = normalKeySprite;
                    break;

                case ResourceTypes.HALLOWEEN_SPECIAL_KEY:
                case ResourceTypes.CHRISTMAS_SPECIAL_KEY:
                case ResourceTypes.VALENTINES_SPECIAL_KEY:
                    pieceImage.color = specialKeyColor;
                    prizeTypeImage.overrideSprite = specialKeySprite;
                    break;

                case ResourceTypes.GOLD:
                    pieceImage.color = goldColor;
                    prizeTypeImage.overrideSprite = _reward.GetSprite();
                    break;
                case ResourceTypes.WOOD:
                    pieceImage.color = woodColor;
                    prizeTypeImage.overrideSprite = _reward.GetSprite();
                    break;
                case ResourceTypes.IRON:
                    pieceImage.color = ironColor;
                    prizeTypeImage.overrideSprite = _reward.GetSprite();
                    break;
                case ResourceTypes.STONE:
                    pieceImage.color = stoneColor;
                    prizeTypeImage.overrideSprite = _reward.GetSprite();
                    break;
                case ResourceTypes.HARD_COIN:
                    pieceImage.color = hardCoindColor;
                    prizeTypeImage.overrideSprite = _reward.GetSprite();
                    break;
                case ResourceTypes.FORGESTONE:
                    pieceImage.color = orbsColor;
                    prizeTypeImage.overrideSprite = _reward.GetSprite();
                    break;
                default:
                    // Any other resource takes its color from the resource manager's icon entry;
                    // if no entry is found, the slice color and icon sprite stay as they were.
                    GFFResourcesIcons resIcon = GFFResourcesManager.Instance.GetResourceIcon(type);
                    if (resIcon != null)
                    {
                        pieceImage.color = resIcon.color;
                        prizeTypeImage.overrideSprite = _reward.GetSprite();
                    }
                    break;
            }
        }
        else if (_reward is EquipableReward)
        {
            prizeTypeImage.overrideSprite = itemSprite;
            // Unlike the other branches, equipment also tints the icon itself by the collection's
            // rarity, not only the slice.
            prizeTypeImage.color = GFFEquipableItemManager.Instance.GetColorForRarity(rewardCollection.rarity);
            pieceImage.color = itemColor;
        }
        else if (_reward is OrbReward)
        {
            prizeTypeImage.overrideSprite = _reward.GetSprite();
            pieceImage.color = orbsColor;
        }
        else if (_reward is StatueSO)
        {
            // Only rarities R2 to R5 have a statue sprite; any other rarity leaves the icon's
            // override sprite unchanged.
            if (rewardCollection.rarity == Rarity.R2) 
                prizeTypeImage.overrideSprite = statueWoodSprite;
            if (rewardCollection.rarity == Rarity.R3) 
                prizeTypeImage.overrideSprite = statueMarbleSprite;
            if (rewardCollection.rarity == Rarity.R4) 
                prizeTypeImage.overrideSprite = statueSilverSprite;
            if (rewardCollection.rarity == Rarity.R5) 
                prizeTypeImage.overrideSprite = statueGoldSprite;

            pieceImage.color = statueColor;
        }
        else if (_reward is ConsumableReward)
        {
            prizeTypeImage.overrideSprite = consumableSprite;
            pieceImage.color = consumableColor;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AdjustSize()
    {
        // In the same example this is 270 - 180 = 90 degrees; a slice narrower than
        // minAngletoResize gets a smaller icon.
        float tempAngle = initRadialPos - finalRadialPos;
        if (tempAngle < minAngletoResize)
        {
            // Scales from the current scale, so each call on a narrow slice shrinks the icon by
            // another 30 percent.
            prizeTypeImage.transform.localScale = new Vector3(prizeTypeImage.transform.localScale.x * 0.7f, prizeTypeImage.transform.localScale.y * 0.7f, 1);
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public float GetRealPieceWeight()
    {
        // The result is used directly as the Image fill amount, so 1 would fill the whole circle.
        return prize.visualWeight / sumRoundWeight;
    }
}
