/*
 * Shared fields of inbox rows: labels for title, description, preview, source and delivery date, a
 * show/hide button with its arrow, the message, and whether it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineMessageAbstract : MonoBehaviour
{
	protected static readonly string DATE_AGO_KEY;

	public RebornButton showAndHideButton;
	public Text titleLabel;
	public Text descriptionLabel;
	public Text previewLabel;
	public Text sourceLabel;
	public Text deliveryDateLabel;
	public Image arrow;

	protected OnlineMessage onlineMessage;
	protected bool isShow;
}
