/*
 * Shown everywhere except Android; a click asks the store controller to restore purchases.
 */
using UnityEngine;

public class NorsalixRestoreButton : NorsalixCommButtonView {
    void Start () {
        gameObject.SetActive(Application.platform != RuntimePlatform.Android);
    }

    public override void OnBtnClickEvent() {
        base.OnBtnClickEvent();
        NorsalixStoreController.Instance.RestorePurchase();
    }
}
