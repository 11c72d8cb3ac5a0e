/*
 * Debug-mode-only button: on click it sets gold to 100000, saves settings, saves the full-version
 * product id to the store and raises the store refresh event.
 */
using UnityEngine;

public class NorsalixGodButton : NorsalixCommButtonView {
    void Start() {
        gameObject.SetActive(GlobalSettingData.Instance.isDebugMode);
    }

    public override void OnBtnClickEvent() {
        base.OnBtnClickEvent();
        GameData.Instance.settingData.goldCount=100000;
        GameData.Instance.SaveSettingData();

        NorsalixStoreController.Instance.SaveStoreData(
            GameData.Instance.GetStoreConfigData(StoreProductId.Fullversion)
            .productId
        );

        NorsalixEvents.refreshStoreItemEvent();
    }
}
