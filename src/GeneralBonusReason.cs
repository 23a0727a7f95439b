/// <summary>Why a general bonus is given.</summary>
public enum GeneralBonusReason
{
    VIPPLAYER
}
