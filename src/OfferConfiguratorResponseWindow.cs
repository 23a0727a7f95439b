/*
 * Shows the outcome of a server event request in a popup, switching between success, error,
 * delete-success and delete-failed panels. Each Open overload activates the window and sets only
 * the panels it handles. Close hides the window and all four panels, and the accept button calls
 * Close.
 */
using UnityEngine;
using GameSparks.Api.Responses;

public partial class OfferConfiguratorResponseWindow : MonoBehaviour {

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the click handler attached only while
    /// the window is enabled.
    /// </summary>
    public void OnEnable() {
        acceptButton.OnClickEvent += OnAcceptButtonClicked;
    }
    public void OnDisable() {
        acceptButton.OnClickEvent -= OnAcceptButtonClicked;
    }

    public void Open(LogEventResponse _response, bool isOffer) {
        gameObject.SetActive(true);

        // Clears any earlier delete result so it does not show beside this one.
        deleteSucces.SetActive(false);
        deleteFailed.SetActive(false);

        string response = _response.JSONString;

        if (!_response.HasErrors) {
            if (isOffer) {
                // The new document id from the response's script data is shown only for offers.
                string insertedDocId = _response.ScriptData.GetString("insertedDocId");
                id.text = insertedDocId;
            }
            succes.SetActive(true);
            error.SetActive(false);
        } else {
            succes.SetActive(false);
            error.SetActive(true);
            errorMsg.text = _response.ToString();
        }
    }

    public void Open(LogEventResponse _response, bool isFromDelete, bool isOffer) {
        gameObject.SetActive(true);
        succes.SetActive(false);
        error.SetActive(false);

        string response = _response.JSONString;

        if (!_response.HasErrors) {
            string insertedDocId = _response.ScriptData.GetString("insertedDocId");
            deleteSucces.SetActive(true);
            deleteFailed.SetActive(false);
        } else {
            deleteSucces.SetActive(false);
            deleteFailed.SetActive(true);
            deleteErrorMsg.text = _response.ToString();
        }
    }

    /// <summary>
    /// Does nothing when _deleted is false. Otherwise it shows one delete panel and leaves the
    /// other panels as they were, relying on Close to have reset them.
    /// </summary>
    public void Open(bool _deleted, bool _success) {
        if (_deleted) {
            gameObject.SetActive(true);

            if (_success)
                deleteSucces.SetActive(true);
            else
                deleteFailed.SetActive(true);
        }
    }

    /// <summary>
    /// Clears all four panels so the next Open starts with none shown.
    /// </summary>
    public void Close() {
        gameObject.SetActive(false);

        deleteFailed.SetActive(false);
        deleteSucces.SetActive(false);
        succes.SetActive(false);
        error.SetActive(false);
    }

    private void OnAcceptButtonClicked(GameObject _source) {
        Close();
    }
}
