/*
 * Shows one recovery snapshot as a list row and lets the user send it, edit it, or view its raw
 * Base64 data. RefreshContent stores the payload, fills the labels, and test-deserializes the
 * Base64 into a reusable GameData instance. A failed or throwing load marks the row invalid, which
 * disables send and edit and replaces that instance. Sending goes through a confirmation popup
 * whose button listener is replaced each time it opens. The network callback then either marks the
 * row sent or re-enables the button.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public partial class UIRecoverySystemItem : MonoBehaviour, IRefreshContent
{
    private void Awake()
    {
        layoutElement = GetComponent<LayoutElement>();
        // Caches the height set on the layout element, so OnToggle always scales from the original
        // value and never from an already expanded one.
        preferredHeight = layoutElement.preferredHeight;
    }

    public void RefreshContent(object payload = null)
    {
        // The test GameData is created lazily and recreated after an invalid load, so a corrupted
        // instance is not reused for the next validation.
        if (gameDataTest == null)
        {
            ReloadGameData();
        }

        // A null payload keeps the previously stored data, which lets the popup re-render every
        // row without passing its data again.
        if (payload != null)
        {
            data = (OnlineMessageRecoveryData)payload;
        }

        if (data != null)
        {
            levelText.text = data.HqLevel.ToString();
            fameText.text = data.Fame.ToString();
            prestigeText.text = data.Prestige.ToString();
            powerText.text = data.Power.ToString();
            
            DateTime dt = GameSparksManager.EpochToDateTime(data.Timestamp);
            DateTime dtLocal = dt.ToLocalTime();
            dateText.text = dtLocal.ToString(CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);

            changesImage.enabled = data.HasChanges;

            // Prestige of zero or less hides both the value and its icon.
            prestigeText.gameObject.SetActive(data.Prestige > 0);
            prestigeImage.gameObject.SetActive(data.Prestige > 0);

            sendButton.gameObject.SetActive(!data.WasSent);
            sentObj.gameObject.SetActive(data.WasSent);

            ValidateGameData(data.Base64);
        }
    }

    public void OnToggle(bool state)
    {
        // Example: a preferred height of 80 with an expansion factor of 3 becomes 240 when
        // expanded and returns to 80 when collapsed.
        layoutElement.preferredHeight = state ? preferredHeight * expansionFactor : preferredHeight;
    }

    public void OnSendButton()
    {
        if (data != null && (!string.IsNullOrEmpty(data.Base64) || data.CityLevel < 0))
        {
            confirmationPopup.SetActive(true);
            confirmationText.text = "SEND";
            // Clearing listeners first keeps repeated opens from stacking several handlers on the
            // shared confirmation button.
            confirmationButton.onClick.RemoveAllListeners();
            confirmationButton.onClick.AddListener(OnSendConfirmation);
        }
    }

    public void OnSendConfirmation()
    {
        confirmationPopup.SetActive(false);
        confirmationButton.onClick.RemoveAllListeners();
        if (data != null && (!string.IsNullOrEmpty(data.Base64) || data.CityLevel < 0))
        {
            // The button stays disabled while the request is pending, which blocks a second send;
            // only a failed result re-enables it.
            sendButton.interactable = false;

            GFFOnlineManager.Instance.SendRecoverySnapshot(data.PlayerID, data.Base64, data.HqLevel, data.Fame, data.Prestige, data.Power, data.Progress, data.CityLevel, data.Timestamp,
                (success) =>
                {
                    if (success)
                    {
                        data.WasSent = true;
                        sendButton.gameObject.SetActive(false);
                        sentObj.gameObject.SetActive(true);
                    }
                    else
                    {
                        sendButton.interactable = true;
                    }
                });
        }
    }

    public void OnEditButton()
    {
        editPopup.SetActive(true);

        IRefreshContent refresh = editPopup.GetComponent<IRefreshContent>();
        if (refresh != null)
        {
            refresh.RefreshContent(data);
        }
    }

    public void OnDataButton()
    {
        dataPopup.SetActive(true);

        if (data != null && !string.IsNullOrEmpty(data.Base64))
        {
            dataPopupText.text = data.Base64;
        }
        else
        {
            dataPopupText.text = "<EMPTY>";
        }
    }

    private void ValidateGameData(string base64)
    {
        // The error icon is cleared first and comes back on only when SetInvalid runs.
        errorImage.enabled = false;

        if (!string.IsNullOrEmpty(base64) || data.CityLevel >= 0)
        {
            try
            {
                if (!gameDataTest.Deserialize(base64))
                {
                    SetInvalid();
                }
            }
            catch (Exception)
            {
                SetInvalid();
            }
        }
    }

    private void ReloadGameData()
    {
        gameDataTest = new GameData();
    }

    private void SetInvalid(bool isInvalid = true, bool gameDataCorrupted = true)
    {
        errorImage.enabled = isInvalid;
        sendButton.interactable = !isInvalid;
        editButton.interactable = !isInvalid;

        // Passing false for gameDataCorrupted keeps the current GameData instance.
        if (isInvalid && gameDataCorrupted)
        {
            ReloadGameData();
        }
    }
}
