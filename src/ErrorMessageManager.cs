/*
 * Shows short error messages from a pool of ErrorMessage instances parented under a tagged canvas,
 * reached through a singleton that is found or loaded on demand. ShowError takes an inactive
 * instance, or recycles the oldest once maxInstances exist. It can play a sound, shows the text,
 * and slides every other visible message up by its own height. errorList stays ordered from oldest
 * to newest because each instance that is taken is moved to its end.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using Debug = UnityEngine.Debug;

public partial class ErrorMessageManager : MonoBehaviour {

    public ErrorMessage errorPrefab;
    public AudioClip errorClip;
    /// <summary>Tag of the canvas the messages are shown on.</summary>
    public string canvasTag;
    public int maxInstances = 3;
    /// <summary>Height of a message on the canvas, as a part of the canvas height.</summary>
    public float windowHeightPercentPosY = 0.5f;
    public float animTime = 0.3f;
    public float lifeTime = 3f;

    private readonly List<ErrorMessage> errorList = new List<ErrorMessage>();
    private RectTransform canvasTr;

    static ErrorMessageManager instance = null;

    public static ErrorMessageManager Instance {

        get {
            // Looks for a scene instance first, then clones the prefab from Resources. If neither
            // exists, the getter returns null.
            if (instance == null) {
                instance = FindObjectOfType<ErrorMessageManager>();

                if (instance == null) {
                    instance = Resources.Load<ErrorMessageManager>("ErrorMessageManager");

                    if (instance != null) {
                        instance = Instantiate(instance);
                    }
                }
            }

            return instance;
        }
    }

    private ErrorMessage GetAvailableText() {
        ErrorMessage _focusedMsg = null;

        for (int i = 0; i < errorList.Count; i++) {

            if (!errorList[i].gameObject.activeSelf) {

                _focusedMsg = errorList[i];

                break;
            }
        }

        // When no entry is inactive and the pool is full, the oldest entry at index 0 is cut
        // short. For example, with maxInstances 3 and three visible messages, the first one shown
        // is hidden and reused.
        if (_focusedMsg == null && errorList.Count == maxInstances) {
            _focusedMsg = errorList[0];
            _focusedMsg.Hide();
        }

        if (_focusedMsg != null) {

            _focusedMsg.gameObject.SetActive(true);

            // Removing the entry and adding it again at the end keeps the list ordered from oldest
            // to newest.
            errorList.Remove(_focusedMsg);
        }
        else {

            _focusedMsg = Instantiate(errorPrefab);
            _focusedMsg.transform.SetParent(GetCanvas(), false);
        }

        errorList.Add(_focusedMsg);

        return _focusedMsg;
    }

    private RectTransform GetCanvas() {

        if (canvasTr == null) {

            canvasTr = GameObject.FindGameObjectWithTag(canvasTag).transform as RectTransform;
        }

        return canvasTr;
    }

    /// <summary>
    /// Hides the entries but keeps them in the list, so GetAvailableText later reuses them as
    /// inactive slots.
    /// </summary>
    public void RemoveAll() {
        foreach (var _msg in errorList) {
            _msg.Hide();
        }
    }

    public void ShowError(string _message, bool _playSound = true) {

        var _msg = GetAvailableText();

        if (_playSound) {
            SoundManager.Instance.Play2DSound(errorClip, SoundManager.SoundMangerAudiomixers.UI);
        }

        // Example: a canvas 1000 high with windowHeightPercentPosY 0.5 passes 500, which Show
        // halves to 250 before placing the text.
        _msg.Show(_message, GetCanvas().rect.height * windowHeightPercentPosY, animTime, lifeTime);

        foreach (var _item in errorList) {

            if (_item == _msg || !_item.gameObject.activeSelf) { continue; }

            RectTransform _rt = _item.transform as RectTransform;

            // Shifts by the rect height each time a message is shown.
            _rt.DOLocalMoveY(_rt.localPosition.y + _rt.rect.height, animTime).SetId(_rt).SetEase(Ease.OutCubic);
        }
    }

    private void Awake() {

    }

    void OnDestroy() {

        for (int i = 0; i < errorList.Count; i++) {

            if (errorList[i] != null) {

                Destroy(errorList[i].gameObject, 0.1f);
            }
        }

        // Clearing the static reference makes the Instance getter search or load a manager again
        // on its next use.
        instance = null;
    }
}
