using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the game's buttons: a click on its Button reports the GameObject's name through
/// NorsalixEvents.uiButtonClickEvent.
/// </summary>
public class NorsalixCommButtonView : MonoBehaviour {
    public GameData gameData { get { return GameData.Instance; } }

    void Awake() {
        GetComponent<Button>().onClick.AddListener(OnButtonClicked);
    }

    void OnButtonClicked() {
        if (NorsalixEvents.enableUiTouch) {
            OnBtnClickEvent();
        }
    }

    public virtual void OnBtnClickEvent() {
        NorsalixEvents.uiButtonClickEvent(gameObject.name);
    }

    void OnDestroy() {
        ProcessDestroy();
    }

    protected virtual void ProcessDestroy() {
    }
}
