/*
 * Opens the row's url when its button is clicked. The click handler is subscribed in Start and
 * removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GFFSocialWindowRow : MonoBehaviour
{
	public RebornButton button;
	public string url;

	public void Start()
	{
        button.OnClickEvent += OnCliCkVisitButton;
	}

    public void OnDestroy()
    {
        button.OnClickEvent -= OnCliCkVisitButton;
    }

    public void OnCliCkVisitButton(GameObject _source)
    {
        Application.OpenURL(url);
    }
}
