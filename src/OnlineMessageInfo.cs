/// <summary>
/// Handles a plain information message: it is marked as acted on as soon as it is initialized and
/// collapses 0.2 seconds later. When both body and source are empty, the preview label, source
/// label and arrow are hidden.
/// </summary>
public class OnlineMessageInfo : OnlineMessageAbstract {
	public override void Initialize(OnlineMessage _onlineMessage) {
		base.Initialize(_onlineMessage);
		PerformAction();
		Invoke("HideMessage", 0.2f);

		if (string.IsNullOrEmpty(onlineMessage.body) &&
		    string.IsNullOrEmpty(onlineMessage.source)
		) {
			previewLabel.gameObject.SetActive(false);
			sourceLabel.gameObject.SetActive(false);
			arrow.gameObject.SetActive(false);
		}
	}

	public override void PerformAction() {
		base.PerformAction();
	}

	public override void HideMessage() {
		base.HideMessage();
		if (!string.IsNullOrEmpty(onlineMessage.body)) {
			return;
		}
		if(string.IsNullOrEmpty(onlineMessage.source)) {
			arrow.gameObject.SetActive(false);
		}
	}
}
