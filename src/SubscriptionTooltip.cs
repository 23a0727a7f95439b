/// <summary>
/// A tooltip trigger for subscriptions that adds nothing to GFFTooltipButton.
/// </summary>
public class SubscriptionTooltip : GFFTooltipButton
{
}
